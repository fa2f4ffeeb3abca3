using MMO.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class AnimateBtn : MonoBehaviour
    {
        public Sprite m_animSprite = null;

        void OnEnable()
        {
            StartCoroutine(StartAnimateBtn());
        }
        IEnumerator StartAnimateBtn()
        {
            Image image = GetComponent<Image>();
            Sprite def = image.sprite;

            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                image.sprite = m_animSprite;
                yield return new WaitForSeconds(0.5f);

                image.sprite = def;
            }

        }
    }
}
