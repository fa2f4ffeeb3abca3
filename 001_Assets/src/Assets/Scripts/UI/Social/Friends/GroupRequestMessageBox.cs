/*
 * Shows a hidden popup when a group request event arrives, fades it in, and on OK sends the stored
 * account id back through Cl2Rc_AddToGroupSuccess; Cancel only hides it. The event handler is
 * attached in Start and detached in OnDestroy. m_id carries the requester from the event to the OK
 * press.
 */
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common.Operations;
using System.Collections;
using UI.Clan;
using UI.Social.Chat;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social.Friends
{
    public class GroupRequestMessageBox : MonoBehaviour
    {
        public Text                   m_frienName;
        public CanvasGroup            m_canvasGroup;

        /// <summary>
        /// Account id of the latest request. It is 0 until a request arrives, and each new request
        /// overwrites it.
        /// </summary>
        int m_id = 0;

        public void  Start()
        {
            // Starts fully transparent and click-through, so the box can't be pressed before a
            // request fades it in.
            m_canvasGroup.alpha          = 0.0f;
            m_canvasGroup.interactable   = false;
            m_canvasGroup.blocksRaycasts = false;

            Reseption.RcClient.Instance.Rc.OnGroupRequest += OnGroupRequest;
        }
        public void OnDestroy()
        {
            Reseption.RcClient.Instance.Rc.OnGroupRequest -= OnGroupRequest;
        }
        private void OnGroupRequest(MMO.Common.NetData.Rc2Cl_GroupRequest request)
        {
            m_frienName.text = request.m_name;
            m_id = request.m_accId;
            StartCoroutine(AnimateShow());
        }
        public void OnPressOk()
        {
            MMO.Client.Unity.Operations.Cl2Rc_AddToGroupSuccess.SendRequest(Reseption.RcClient.Instance.Rc, m_id);

            m_canvasGroup.interactable   = false;
            m_canvasGroup.blocksRaycasts = false;
            m_canvasGroup.alpha = 0;
        }
        public void OnPressCancel()
        {
            m_canvasGroup.blocksRaycasts = false;
            m_canvasGroup.interactable = false;
            m_canvasGroup.alpha = 0;
        }
        IEnumerator AnimateShow()
        {
            while (true)
            {
                // Each 0.05 s step adds 0.05 alpha. From 0 that takes about 20 steps, roughly one
                // second, before input is enabled and alpha is snapped to 1.
                yield return new WaitForSeconds(0.05f);
                m_canvasGroup.alpha += 0.05f;
                if (m_canvasGroup.alpha >= 0.99f)
                    break;
            }
            m_canvasGroup.blocksRaycasts = true;
            m_canvasGroup.interactable = true;
            m_canvasGroup.alpha = 1;
        }
    }
}
