/*
 * Runs the user profile dialog. Every frame it shows the player's name and either "No" or the
 * remaining VIP time. Its buttons open the gold shop or the change-name dialog. Google Play sync
 * runs as a chain: it activates Play Games, authenticates the local user, and sends that user's id
 * in a save/load account request. A successful response lists any other accounts returned by the
 * server as buttons. Pressing one of those buttons switches to that account by saving its key as
 * the access token, disconnecting and reloading the "Start" scene.
 */
using Core;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common;
using Reseption;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UserProfileDlg : MonoBehaviour
    {
        public ChangeNameDlg m_changeNameDlg;
        public Transform m_selectAccountDlg;
        public Transform m_accountsList;
        public Button m_accountListPref;
        public Transform m_googleOk;

        public SelectCharacterScreen    m_root;
        public Text							m_vipTime;
        public Text							m_playerName;
        //--------------------------------------------------------------------------------
        void Update()
        {
            // Redrawn every frame, so the VIP countdown and the name follow the client state
            // without events.
            if (!RcClient.Instance.Rc.IsVip)
            {
                m_vipTime.text = "No";   
            }
            else
            {
                m_vipTime.text = Game.Time2Str(RcClient.Instance.Rc.VipEndSecondsTime);
            }

            m_playerName.text = RcClient.Instance.Rc.UserName;
        }

        //--------------------------------------------------------------------------------
        public void OnPressBuyVip()
        {
            // Closes this dialog before asking the root screen to open the gold purchase dialog.
            gameObject.SetActive(false);
            m_root.OnPressShowBuyGoldsDlg();
        }

        //--------------------------------------------------------------------------------
        public void OnPressChangeName()
        {
            m_changeNameDlg.gameObject.SetActive(true);
        }

        //--------------------------------------------------------------------------------
        public void OnPressChangeNameClose()
        {
            m_changeNameDlg.gameObject.SetActive(false);
        }

        //--------------------------------------------------------------------------------
        public void OnPressCloseSelectAcc()
        {
            m_selectAccountDlg.gameObject.SetActive(false);
        }

        //--------------------------------------------------------------------------------
        public void OnPressSynchGooglePlay()
        {
            GooglePlayGames.PlayGamesPlatform.Activate();

            // UM_OnPlayerConnected runs only if authentication succeeds; a failure leaves the
            // dialog unchanged.
            UnityEngine.Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    UM_OnPlayerConnected();
                }
            });
        }

        //--------------------------------------------------
        private void UM_OnPlayerConnected()
        {
            string googlePlayerID = string.Empty;
            // The authenticated user's Google Play id is the value sent to the server for account
            // sync.
            googlePlayerID = UnityEngine.Social.localUser.id;

            Cl2Rc_TrySaveLoadAcc.SendRequest(RcClient.Instance.Rc, MMO.Common.Operations.EAccSynchType.GOOGLE, googlePlayerID,
                Responce_Cl2Rc_TrySaveLoadAcc);
        }

        //--------------------------------------------------
        private void Responce_Cl2Rc_TrySaveLoadAcc(IOperationHandler handler, EOpRet ret)
        {
            // On failure the old list and state are kept.
            if (ret != EOpRet.Success)
                return;

            // Unity's Destroy takes effect at the end of the frame, so childCount stays the same
            // while this loop runs and each old entry is removed once.
            for (int i = 0; i < m_accountsList.childCount; i++)
            {
                GameObject.Destroy(m_accountsList.GetChild(i).gameObject);
            }

            m_googleOk.gameObject.SetActive(true);

            // The server's reply is read through the typed handler; m_error 0 together with at
            // least one other account opens the account picker.
            Cl2Rc_TrySaveLoadAcc.Handler operationHandler = handler as Cl2Rc_TrySaveLoadAcc.Handler;
            if (operationHandler.Response.m_error == 0 && operationHandler.Response.m_otherAccounts.Count > 0)
            {
                m_selectAccountDlg.gameObject.SetActive(true);
                // Each key of m_otherAccounts becomes a button whose label is the stored value for
                // that key.
                foreach (var key in operationHandler.Response.m_otherAccounts.Keys)
                {
                    Button oCurItem = GameObject.Instantiate(m_accountListPref);
                    oCurItem.transform.SetParent(m_accountsList, false);
                    oCurItem.transform.GetComponentInChildren<Text>().text = operationHandler.Response.m_otherAccounts[key];

                    // Each listener captures its own copy of the key, so every button switches to
                    // its own account.
                    string accessToken = key;
                    oCurItem.onClick.AddListener(() =>
                    {
                        Core.LocalStorage.Instance.m_accessToken = accessToken;
                        Core.LocalStorage.Instance.Save();
                        RcClient.Instance.Disconnect();
                        Application.LoadLevel("Start");
                    });
                }
            }
        }
    }
}
