/*
 * Switches the social window between its chat, friend search, friend info and clan pages, and
 * between three top tab strips for chat, friends and clan. Each page method turns one page on and
 * the other three off, so at most one page is visible after any call. The tab methods do the same
 * for the strips. Enabling the window always lands on the chat tab with the global channel open.
 */
using UI.Clan;
using UI.Social.Chat;
using UI.Social.Friends;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social
{
    public class SocialDlg : MonoBehaviour
    {
        public Text                    m_header;

        public ChatView                m_chatPage;
        public Transform               m_findFriendDlg;
        public FriendInfoDlg           m_friendPage;
        public Transform               m_clanPage;

        public Transform               m_tapChat;
        public Transform               m_tapFriends;
        public Transform               m_tapClan;

        public void  OnEnable()
        {
            OnPressOpenChat();
            OnPressOpenGlobalChat();
        }
        /// <summary>
        /// Switches to the friend page before handing it the selection, so the page is already
        /// active when it receives the id and name.
        /// </summary>
        public void OnSelectFriend(int id, string name)
        {
            OnPressOpenFriendInfo();
            m_friendPage.OnSelectFriend(id, name);
        }

        public void OnPressOpenFindFriendDlg()
        {
            m_chatPage.gameObject.SetActive(false);
            m_findFriendDlg.gameObject.SetActive(true);
            m_friendPage.gameObject.SetActive(false);
            m_clanPage.gameObject.SetActive(false);
            // Only this page and the clan-chat fallback write the header here; the other page
            // methods leave the previous text in place.
            m_header.text = "Find friend by name";
        }
        public void OnPressOpenFriendInfo()
        {
            m_friendPage.gameObject.SetActive(true);
            m_chatPage.gameObject.SetActive(false);
            m_findFriendDlg.gameObject.SetActive(false);
            m_clanPage.gameObject.SetActive(false);
        }
        public void OnPressOpenGlobalChat()
        {
            m_findFriendDlg.gameObject.SetActive(false);
            m_chatPage.gameObject.SetActive(true);
            m_friendPage.gameObject.SetActive(false);
            m_clanPage.gameObject.SetActive(false);
            m_chatPage.OpenChannel(0, 1, "CHAT: Global");
        }
        public void OnPressOpenClanChat()
        {
            m_findFriendDlg.gameObject.SetActive(false);
            m_chatPage.gameObject.SetActive(true);
            m_friendPage.gameObject.SetActive(false);
            m_clanPage.gameObject.SetActive(false);

            // Without clan info there is no channel id to open. The chat page is hidden again and
            // the header explains why, which leaves no page visible.
            if (Reseption.RcClient.Instance.Rc.ClanInfo != null)
                m_chatPage.OpenChannel(0, Reseption.RcClient.Instance.Rc.ClanInfo.m_clanChatChannelId, "CHAT: Clan");
            else
            {
                m_header.text = "You are not in the clan";
                m_chatPage.gameObject.SetActive(false);
            }
        }
        public void OnPressOpenClanPage()
        {
            m_findFriendDlg.gameObject.SetActive(false);
            m_chatPage.gameObject.SetActive(false);
            m_friendPage.gameObject.SetActive(false);
            m_clanPage.gameObject.SetActive(true);
        }
        public void OnPressOpenChat()
        {
            m_tapChat.gameObject.SetActive(true);
            m_tapFriends.gameObject.SetActive(false);
            m_tapClan.gameObject.SetActive(false);
        }
        public void OnPressOpenFriends()
        {
            m_tapChat.gameObject.SetActive(false);
            m_tapFriends.gameObject.SetActive(true);
            m_tapClan.gameObject.SetActive(false);
        }
        public void OnPressOpenClan()
        {
            m_tapChat.gameObject.SetActive(false);
            m_tapFriends.gameObject.SetActive(false);
            m_tapClan.gameObject.SetActive(true);
            // The clan tab also opens the clan page, while the chat and friends tabs leave the
            // current page as it was.
            OnPressOpenClanPage();
        }
    }
}
