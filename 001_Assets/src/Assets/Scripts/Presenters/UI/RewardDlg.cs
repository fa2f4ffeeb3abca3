/*
 * Gift-opening dialog. OnEnable resets it to the closed gift. Pressing open hides the button and
 * plays the animation. The coroutine then shows the gain as Game.Gift minus the current golds (150
 * and 100 show 50), copies Gift into Golds, clears it, and reveals the close button about 2.1
 * seconds after the press.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using Reseption;
using UnityEngine;
using UnityEngine.UI;
using EntryPoint;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using LevelObjects;

namespace UI
{
    public class RewardDlg : MonoBehaviour
    {
        public Animator m_giftAnimation;
        public Button m_openBtn;
        public Transform m_openEffect;
        public Text m_goldsCount;
        public Button m_closeDlgBtn;
        public void OnPressOpen()
        {
            m_openBtn.gameObject.SetActive(false);
            m_giftAnimation.SetTrigger("open");
            StartCoroutine(AnimateGiftOpen());
        }

        IEnumerator AnimateGiftOpen()
        {
            yield return new WaitForSeconds(1.1f);
            m_giftAnimation.gameObject.SetActive(false);
            m_openEffect.gameObject.SetActive(true);
            // This is computed before Golds is overwritten below; read afterwards, the difference
            // would be 0.
            m_goldsCount.text = (Game.Instance.Gift - RcClient.Instance.Rc.Golds).ToString();
            yield return new WaitForSeconds(.2f);
            RcClient.Instance.Rc.Golds = Game.Instance.Gift;
            Game.Instance.Gift = 0;
            yield return new WaitForSeconds(0.8f);
            m_closeDlgBtn.gameObject.SetActive(true);
        }

        void OnEnable()
        {
            m_giftAnimation.gameObject.SetActive(true);
            m_openEffect.gameObject.SetActive(false);
            m_closeDlgBtn.gameObject.SetActive(false);
            m_openBtn.gameObject.SetActive(true);
            m_giftAnimation.ResetTrigger("open");
        }

        void Update()
        {

        }
    }
}
