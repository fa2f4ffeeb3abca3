/*
 * Dialog for renaming the player: it checks the name locally, sends it to the server and acts on
 * the server's error code. While waiting, the buttons are hidden, the input is locked and a waiter
 * is shown. OnEnable restores the idle layout and is also reused by the response callback. On
 * success, the sent name becomes the client's UserName and the owner screen is told to refresh and
 * close the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using Reseption;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity;
using MMO.Common;

namespace UI
{
    public class ChangeNameDlg : MonoBehaviour
    {
        public Text m_errorInvalidName;
        public Text m_errorInvalidSym;
        public Text m_errorMinSym;
        public InputField m_input;
        public Button m_buttonOk;
        public Button m_buttonCancel;
        public Transform m_waiting;
        public SelectCharacterScreen m_owner;
        public Transform m_noPriceText;
        public Transform m_buyMoneyDlg;

        /// <summary>
        /// Holds the name sent with the pending request, so the response applies exactly the text
        /// that was sent.
        /// </summary>
        private string m_name;
        
        public void OnPressOk()
        {
            if (PreprocessText(m_input.text))
            {
                m_buttonOk.gameObject.SetActive(false);
                m_buttonCancel.gameObject.SetActive(false);
                m_input.interactable = false;
                m_waiting.gameObject.SetActive(true);
                m_name = m_input.text;
                Cl2Rc_TryChangeName.SendRequest(RcClient.Instance.Rc, m_input.text, OnTryChangeNameResult);
            }
            else
            {
                // A locally rejected name shows the invalid-symbol message, even when the cause is
                // an empty name or one that is too long.
                m_errorInvalidName.gameObject.SetActive(false);
                m_errorInvalidSym.gameObject.SetActive(true);
            }
        }

        void OnTryChangeNameResult(IOperationHandler handler, EOpRet opRet)
        {
            // Restores the buttons and input and hides the waiter before any branch, so every
            // outcome returns the dialog to an editable state.
            OnEnable();
            if (opRet != EOpRet.Success)
            {
                m_errorInvalidName.gameObject.SetActive(true);
                return;
            }
            var h = handler as Cl2Rc_TryChangeName.Handler;
            // Code 0 is success, 1 shows the invalid-symbol message and 2 shows the invalid-name
            // message. Any other code only leaves the reset layout.
            switch (h.Response.m_iErrorCode)
            {
                case 0:
                    {
                        RcClient.Instance.Rc.UserName = m_name;
                        m_owner.OnChangePlayerName();
                        m_owner.OnCloseChangeNameDlg();
                        break;
                    }
                case 1:
                    {
                        m_errorInvalidName.gameObject.SetActive(false);
                        m_errorInvalidSym.gameObject.SetActive(true);
                        break;
                    }
                case 2:
                    {
                        m_errorInvalidName.gameObject.SetActive(true);
                        m_errorInvalidSym.gameObject.SetActive(false);
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns false for an empty name, a name longer than 12 characters, or one containing any
        /// listed character. For example, "ab.c" fails on '.', and a 13-letter name fails on length
        /// alone.
        /// </summary>
        bool PreprocessText(string strName)
        {
            if (strName == string.Empty)
            {
                return false;
            }

            if (strName.Length > 12)
            {
                return false;
            }

            foreach (char sym in strName)
            {
                switch (sym)
                {
                    case '\'':
                        return false;
                    case '\0':
                        return false;
                    case '\\':
                        return false;
                    case '/':
                        return false;
                    case '\"':
                        return false;
                    case '`':
                        return false;
                    case ',':
                        return false;
                    case '.':
                        return false;
                    case '|':
                        return false;
                    default:
                        break;
                }
            }

            return true;
        }

        void OnEnable()
        {
            m_noPriceText.gameObject.SetActive(true);
            m_errorInvalidName.gameObject.SetActive(false);
            m_errorInvalidSym.gameObject.SetActive(false);
            m_input.gameObject.SetActive(true);
            m_buttonOk.gameObject.SetActive(true);
            m_buttonCancel.gameObject.SetActive(true);
            m_waiting.gameObject.SetActive(false);
            m_input.interactable = true;
        }
    }
}
