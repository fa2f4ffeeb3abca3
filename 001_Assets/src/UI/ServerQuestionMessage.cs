/*
 * Shows one server question at a time and sends the player's answer back over the shared RcClient
 * connection. Show stores the question's guid for the reply. OnPressOk and OnPressCancel differ
 * only in the true or false result they send.
 */
using System.Collections.Generic;
using MMO.Client.Unity.Reseption;
using MMO.Client.Unity.Operations;
using Core;
using MMO.Common.NetData;
using MMO.Common.Operations;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ServerQuestionMessage : MonoBehaviour
    {
        public Text m_message;
        /// <summary>
        /// Guid of the question on screen; both the answer and the Tasks cleanup are keyed on it.
        /// </summary>
        private string m_guid;

        public void Show(string text, string guid)
        {
            m_message.text = text;
            m_guid = guid;

            gameObject.SetActive(true);
        }

        /// <summary>
        /// After answering, every queued task with this guid is dropped. The first remaining task
        /// is then taken off Tasks and shown in place, and the dialog hides only when none are
        /// left.
        /// </summary>
        public void OnPressOk()
        {
            MMO.Client.Unity.Operations.Cl2Rc_ServerQuestionResult.SendRequest(Reseption.RcClient.Instance.Rc, m_guid, true, null);
            if (Reseption.RcClient.Instance.Rc.Tasks != null)
                Reseption.RcClient.Instance.Rc.Tasks.RemoveAll(t => t.m_guid == m_guid);
            if (Reseption.RcClient.Instance.Rc.Tasks != null && Reseption.RcClient.Instance.Rc.Tasks.Count > 0)
            {
                var data = Reseption.RcClient.Instance.Rc.Tasks[0];
                Reseption.RcClient.Instance.Rc.Tasks.Remove(data);
                Show(data.m_text, data.m_guid);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void OnPressCancel()
        {
            MMO.Client.Unity.Operations.Cl2Rc_ServerQuestionResult.SendRequest(Reseption.RcClient.Instance.Rc, m_guid, false, null);
            if (Reseption.RcClient.Instance.Rc.Tasks != null)
                Reseption.RcClient.Instance.Rc.Tasks.RemoveAll(t => t.m_guid == m_guid);
            if (Reseption.RcClient.Instance.Rc.Tasks != null && Reseption.RcClient.Instance.Rc.Tasks.Count > 0)
            {
                var data = Reseption.RcClient.Instance.Rc.Tasks[0];
                Reseption.RcClient.Instance.Rc.Tasks.Remove(data);
                Show(data.m_text, data.m_guid);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
