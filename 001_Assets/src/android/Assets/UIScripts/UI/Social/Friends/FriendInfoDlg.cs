/*
 * Opens the given id as a CMG_PERSONAL channel in m_chat, with the given name as its title.
 */
using MMO.Common.Operations;
using UI.Social.Chat;
using UnityEngine;

namespace UI.Social.Friends
{
	public class FriendInfoDlg : MonoBehaviour
	{
		public ChatView m_chat;

		public void OnSelectFriend(int id, string name)
		{
			m_chat.OpenChannel(EChatMessageType.CMG_PERSONAL, id, name);
		}
	}
}
