/*
 * Sends a clan-creation request with the entered name and short name, then turns the server's
 * answer into either closing the dialog or showing an error message. The form is greyed out and a
 * waiter is shown from sending until the callback arrives. The callback always restores the form
 * before it looks at the result.
 */
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common;
using MMO.Common.Operations;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Clan {
    public class CreateClanDlg : MonoBehaviour
    {
        public InputField m_clanName;
        public InputField m_clanShortName;
        public CanvasGroup m_group;
        public Text m_err;
        public Transform m_waiter;


        // Start is called before the first frame update
        void Start()
        {
        }

        public void OnPressCreateClan()
        {
            // Blocking the group prevents a second request while one is pending, and
            // Responce_TryCreateClan is the only place that unblocks it.
            m_group.interactable = false;
            m_group.alpha = 0.5f;
            m_waiter.gameObject.SetActive(true);
            MMO.Client.Unity.Operations.Cl2Rc_TryCreateClan.SendRequest(Reseption.RcClient.Instance.Rc, m_clanName.text, m_clanShortName.text, Responce_TryCreateClan);
        }

        void Responce_TryCreateClan(IOperationHandler handler, EOpRet retCode)
        {
            m_group.interactable = true;
            m_group.alpha = 1.0f;
            m_waiter.gameObject.SetActive(false);
            // EOpRet.Failed returns with the form re-enabled and no message shown; any other code
            // goes on to read the response.
            if (retCode == EOpRet.Failed)
            {
                return;
            }

            MMO.Common.Operations.Cl2Rc_TryCreateClan.Response resp = handler.GetResponse() as MMO.Common.Operations.Cl2Rc_TryCreateClan.Response;

            // Each recognised error code replaces m_err's text and OK closes the dialog. An
            // unrecognised code leaves m_err as it was.
            if(resp.m_retCode == (int)MMO.Common.Operations.Cl2Rc_TryCreateClan.ErrCode.OK)
            {
                OnPressCancel();
            }
            else if(resp.m_retCode == (int)MMO.Common.Operations.Cl2Rc_TryCreateClan.ErrCode.INVALID_NAME)
            {
                m_err.text = "Invalid symbol in NAME!";
            }
            else if (resp.m_retCode == (int)MMO.Common.Operations.Cl2Rc_TryCreateClan.ErrCode.DUBLICATE_NAME)
            {
                m_err.text = "A clan with that NAME already exists!";
            }
            else if (resp.m_retCode == (int)MMO.Common.Operations.Cl2Rc_TryCreateClan.ErrCode.INVALID_SHORT_NAME)
            {
                m_err.text = "Invalid symbol in SHORT NAME!";
            }
            else if (resp.m_retCode == (int)MMO.Common.Operations.Cl2Rc_TryCreateClan.ErrCode.DUBLICATE_SHORT_NAME)
            {
                m_err.text = "A clan with that SHORT NAME already exists!";
            }
            else if(resp.m_retCode == (int)MMO.Common.Operations.Cl2Rc_TryCreateClan.ErrCode.USER_NOT_VIP)
            {
                m_err.text = "You Not VIP!";
            }
            else if (resp.m_retCode == (int)MMO.Common.Operations.Cl2Rc_TryCreateClan.ErrCode.UNKNOWN_ERR)
            {
                m_err.text = "Unknown error!:( Relogin or try later.";
            }
        }

        /// <summary>
        /// Also used to close the dialog after a successful creation; it only deactivates the
        /// object and leaves the typed text in place.
        /// </summary>
        public void OnPressCancel()
        {
            gameObject.SetActive(false);
        }
    }
}
