/*
 * Init stores the room's guid, the dialog and whether the room is private. OnPress asks the dialog
 * for a password for a private room, then Join sends the join request to the reception server. On
 * failure the temporary Lobby is destroyed and the dialog is told.
 */
using MMO.Common;
using Reseption;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    // A row of the custom games list: pressing it joins that room, asking for its password first when it is private
    public class GameListItem : MonoBehaviour
    {
        public Transform m_lockIcon;
        public Text m_gameName;
        public Text m_mapName;
        public Text m_ping;
        public Text m_playersCount;

        private string m_guid;
        private CustomGameDlg m_dialog;
        private bool m_isPrivate;
        private Lobby m_lobby;

        public void Init(string guid, CustomGameDlg dialog, bool isPrivate)
        {
            m_guid = guid;
            m_dialog = dialog;
            m_isPrivate = isPrivate;
        }

        public void OnPress()
        {
            if (m_isPrivate)
                m_dialog.ShowPasswordDlg(Join);
            else
                Join(string.Empty);
        }

        private void Join(string password)
        {
            if (m_lobby == null)
            {
                // A row creates one Lobby and reuses it on retries. FromCustomGame makes that
                // Lobby skip the quick-game request and only wait for the join event.
                m_lobby = new GameObject("TMP_Lobby").AddComponent<Lobby>();
                m_lobby.FromCustomGame = true;
            }
            MMO.Client.Unity.Operations.Cl2Rc_JoinToCustomGame.SendRequest(RcClient.Instance.Rc, m_guid, password, Responce_JoinToCustomGame);
        }

        private void Responce_JoinToCustomGame(IOperationHandler handler, EOpRet ret)
        {
            MMO.Common.Operations.Cl2Rc_JoinToCustomGame.Response response = handler.GetResponse() as MMO.Common.Operations.Cl2Rc_JoinToCustomGame.Response;
            // On success the lobby stays alive to load the battle when the server names it.
            if (ret == EOpRet.Success && response.m_success)
                return;
            if (m_lobby != null)
                Destroy(m_lobby.gameObject);
            // Cleared so that the next press builds a fresh lobby.
            m_lobby = null;
            m_dialog.OnJoinGameFauled();
        }
    }
}
