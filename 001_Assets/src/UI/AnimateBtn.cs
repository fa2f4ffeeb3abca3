/*
 * Swaps a UI Image between its own sprite and m_animSprite every half second for as long as the
 * object stays enabled, and starts the loop again on each enable.
 */
using MMO.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class AnimateBtn : MonoBehaviour
    {
        public Sprite m_animSprite = null;
        private Sprite m_defSprite = null;

        void OnEnable()
        {
            StartCoroutine(StartAnimateBtn());
        }
        IEnumerator StartAnimateBtn()
        {
            Image image = GetComponent<Image>();
            // Only the first sprite seen is cached, so the real default is kept even if the object
            // was disabled while m_animSprite was showing and is later enabled again.
            if (m_defSprite == null)
                m_defSprite = image.sprite;
            Sprite def = m_defSprite;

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
