/*
 * Emoji picker panel. Start registers the dialog as Owner of every EmojiItemView under the panel
 * and hides the panel. The open button toggles the panel and recolours itself to show the panel
 * state. After an emoji is sent, Lock blocks reopening for four seconds.
 */
using Core;
using MMO.Client.Unity.Operations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    public class EmojiDlg : MonoBehaviour
    {
        public Transform m_content;
        public EmojiItemView m_emojiItemPref;
        public Transform m_dialogView;
        public Image m_btnImage;
        public Color m_openBtnColor;
        public Color m_closeBtnColor;
        public Color m_lockBtnColor;
        /// <summary>
        /// While true, OnPressOpenDlg ignores presses.
        /// </summary>
        private bool m_lock = false;

        public void CloseDlg()
        {
            m_dialogView.gameObject.SetActive(false);
            m_btnImage.color = m_dialogView.gameObject.activeInHierarchy ? m_openBtnColor : m_closeBtnColor;
        }

        public void OnPressOpenDlg()
        {
            if (m_lock)
            {
                return;
            }

            m_dialogView.gameObject.SetActive(!m_dialogView.gameObject.activeInHierarchy);
            m_btnImage.color = m_dialogView.gameObject.activeInHierarchy ? m_openBtnColor : m_closeBtnColor;
        }

        public void Lock()
        {
            m_btnImage.color = m_lockBtnColor;
            m_lock = true;
            // Invoke finds the unlock method by its name string, so the string must match UnLock
            // exactly.
            this.Invoke("UnLock", 4);
        }
        private void UnLock()
        {
            m_lock = false;
            m_btnImage.color = m_closeBtnColor;
        }

        void Start()
        {
            var emodjis = m_dialogView.GetComponentsInChildren<EmojiItemView>();
            foreach (var emodji in emodjis)
            {
                emodji.Owner = this;
            }
            m_dialogView.gameObject.SetActive(false);
            m_btnImage.color = m_closeBtnColor;
        }
    }
}
