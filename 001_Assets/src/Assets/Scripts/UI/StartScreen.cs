/*
 * Runs the startup and login flow. Start checks network reachability and waits up to 10 seconds
 * for remote settings to report the current protocol. If that protocol is disabled it stops with
 * the version dialog; otherwise it sets the server address, connects and shows any server message.
 * A connect-state handler sends the login once connected and reloads scene 0 on disconnect. The
 * login response loads the "MechAngar" scene on a base login, and otherwise reloads or shows the
 * version error.
 */
using UnityEngine;
using UnityEngine.UI;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common.Operations;
using Reseption;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using System.Collections;
using Core;
using Utils.Analytics;
using EntryPoint;

namespace UI
{
    public class StartScreen : MonoBehaviour
    {
        public Transform                m_wifiErrorDlg;
        public Transform                m_versionErrorDlg;
        public Text                     m_serverWorksText;

        string                          m_debugGuid         = string.Empty;

        /// <summary>
        /// Creates a random GUID token on first use and saves it, so later launches log in with the
        /// same stored token.
        /// </summary>
        public string AccessToken
        {
            get
            {
                if (string.IsNullOrEmpty(LocalStorage.Instance.m_accessToken))
                {
                    LocalStorage.Instance.m_accessToken = System.Guid.NewGuid().ToString();
                    LocalStorage.Instance.Save();
                }
                return LocalStorage.Instance.m_accessToken;
            }
        }

        public void Login()
        {
            // When already connected, the connect-state handler is called directly so the login
            // request is still sent.
            if (RcClient.Instance.ConnectState != ERcConnectState.CONNECT)
            {
                // A failed Connect call reloads the current scene, which restarts the whole
                // startup check.
                if (!RcClient.Instance.Connect())
                {
                    OnPressRefrash();
                }
            }
            else
                RcClient_OnChangeConnectState(ERcConnectState.CONNECT);
        }

        public void OnPressRefrash()
        {
            Application.LoadLevel(Application.loadedLevelName);
        }
        public void OnPressUpdate()
        {
            string url = RemoteSettings.GetString("UpdateLink", "https://play.google.com/store/apps/details?id=YOUR_APP_ID");
            Application.OpenURL(url);
            Application.LoadLevel(Application.loadedLevelName);
        }

        IEnumerator Start()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                m_wifiErrorDlg.gameObject.SetActive(true);
                yield break;
            }

            float startWaitTime = Time.time;
            while (true)
            {
                // Polls every 0.1 s. After 10 s it gives up and continues, and GetBool below then
                // falls back to true, treating the protocol as active.
                if (Time.time - startWaitTime > 10f)
                    break;
                if (RemoteSettings.HasKey("Protocol_" + MMO.Common.Operations.Login.PROTOCOL_ID))
                    break;
                yield return new WaitForSeconds(0.1f);
            }

            m_wifiErrorDlg.gameObject.SetActive(false);
            m_versionErrorDlg.gameObject.SetActive(false);

            bool ActiveProtocol = RemoteSettings.GetBool("Protocol_" + MMO.Common.Operations.Login.PROTOCOL_ID, true);
            if (ActiveProtocol == false)
            {
                m_versionErrorDlg.gameObject.SetActive(true);
                yield break;
            }

            // CheckRouter sets the server address and calls Login, so the connection attempt
            // begins before the connect-state handler is subscribed below.
            CheckRouter();
            CheckMessage();

            GameSettings.ApplySound();
            GameSettings.ApplyRenderQuality();

            RcClient.Instance.OnChangeConnectState += RcClient_OnChangeConnectState;
            AppEntry.Instance.EnableSound = true;
        }
        void OnDestroy()
        {
            RcClient.Instance.OnChangeConnectState -= RcClient_OnChangeConnectState;
        }

        private void RcClient_OnChangeConnectState(ERcConnectState state)
        {
            switch (state)
            {
                case ERcConnectState.CONNECT:
                    MMO.Client.Unity.Operations.Login.SendRequest(RcClient.Instance.Rc, AccessToken, Login_Response);
                    break;
                case ERcConnectState.DISCONNECT:
                    // On disconnect, remote settings are refreshed, and RestartScene loads scene 0
                    // one second later.
                    RemoteSettings.ForceUpdate();
                    Invoke("RestartScene", 1f);
                    break;
                case ERcConnectState.WAITING_FOR_CONNECT:
                    break;
            }
        }

        void Login_Response(IOperationHandler handler, EOpRet retCode)
        {
            MMO.Client.Unity.Operations.Login.Handler loginHandler = handler as MMO.Client.Unity.Operations.Login.Handler;
            // Only a success with the base login type counts; a success reply with any other type
            // goes to the failure branch.
            if (retCode == EOpRet.Success && loginHandler.Response.m_eLoginType == ELoginType.LoginType_Base)
            {
                Debug.Log("Login SUCCESS");
                Application.LoadLevel("MechAngar");
                AnalyticsManager.Instance.OnLogin(true, Application.internetReachability.ToString(), retCode.ToString());
            }
            else
            {
                Debug.Log("Login FAULED, code:" + retCode.ToString());
                // Queue waits and other failures retry by reloading scene 0 after 2 seconds. A bad
                // version shows the update dialog and schedules no restart.
                if (loginHandler.Response.m_eLoginType == MMO.Common.Operations.ELoginType.LoginType_WaitQueue)
                {
                    Invoke("RestartScene", 2f);
                }
                else if (loginHandler.Response.m_eLoginType == MMO.Common.Operations.ELoginType.LoginType_BadVersion)
                {
                    m_versionErrorDlg.gameObject.SetActive(true);
                }
                else
                {
                    Invoke("RestartScene", 2f);
                }
                AnalyticsManager.Instance.OnLogin(false, Application.internetReachability.ToString(), retCode.ToString());
            }
        }
        private void RestartScene()
        {
            Application.LoadLevel(0);
        }

        void CheckRouter()
        {
            RcClient.Settings.ServerAddress = RemoteSettings.GetString("Server_v" + Application.version, "game-server.example:5041");
            Login();
        }
        void CheckMessage()
        {
            // The default "!" and any message of two characters or fewer leave the text as it is.
            string strMessage = RemoteSettings.GetString("Message", "!");
            if (strMessage.Length > 2)
            {
                m_serverWorksText.text = strMessage;
            }
        }
    }
}
