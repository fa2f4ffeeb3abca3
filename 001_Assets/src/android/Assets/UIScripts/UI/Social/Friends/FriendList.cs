using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using MMO.Common.NetData;
using Reseption;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social.Friends
{
	public class FriendList : MonoBehaviour
	{
		public FriendListItem m_friendListItemPref;

		public Transform m_content;

		public FriendListItem CurrSelected { get; set; }

		public Button m_closeSelection;

		public SocialDlg m_social;

		public void OnPressRemoveFriend()
		{
			m_social.OnPressOpenFindFriendDlg();
			Cl2Rc_DeleteFriend.SendRequest(RcClient.Instance.Rc, CurrSelected.Id, Resporce_Cl2Rc_DeleteFriend);
		}

		private void Resporce_Cl2Rc_DeleteFriend(IOperationHandler arg1, EOpRet arg2)
		{
			MMO.Common.Operations.Cl2Rc_DeleteFriend.Response obj = arg1.GetResponse() as MMO.Common.Operations.Cl2Rc_DeleteFriend.Response;
			if (obj.m_success)
			{
				Rc2Cl_ChangeFriendState dataContainer = new Rc2Cl_ChangeFriendState
				{
					m_friend = false,
					m_online = false,
					m_name = "_DELETED",
					m_friendId = obj.m_friendId
				};
				OnChangeFriendState(dataContainer);
			}
		}

		public void OnPressInviteToBattle()
		{
			Cl2Rc_TryAddToGroup.SendRequest(RcClient.Instance.Rc, CurrSelected.Id);
		}

		private void OnEnable()
		{
			CurrSelected = null;
		}

		private void Start()
		{
			foreach (FriendInfo friend in RcClient.Instance.Rc.Friends)
			{
				FriendListItem friendListItem = Object.Instantiate(m_friendListItemPref);
				friendListItem.m_social = m_social;
				friendListItem.transform.SetParent(m_content, worldPositionStays: false);
				friendListItem.Init(friend.id, friend.name, this);
				friendListItem.Online = friend.online;
			}
			RcClient.Instance.Rc.OnChangeFriendState += OnChangeFriendState;
			UpdateSort();
		}

		private void OnChangeFriendState(Rc2Cl_ChangeFriendState state)
		{
			FriendListItem friendListItem = null;
			for (int i = 0; i < m_content.childCount; i++)
			{
				FriendListItem component = m_content.GetChild(i).GetComponent<FriendListItem>();
				if (component != null && component.Id == state.m_friendId)
				{
					friendListItem = component;
					break;
				}
			}
			if (friendListItem != null)
			{
				if (!state.m_friend)
				{
					Object.Destroy(friendListItem.gameObject);
				}
				else
				{
					if (friendListItem.Online != state.m_online)
					{
						friendListItem.Online = state.m_online;
						UpdateSort();
					}
					friendListItem.Online = state.m_online;
				}
			}
			else if (state.m_friend)
			{
				FriendListItem friendListItem2 = Object.Instantiate(m_friendListItemPref);
				friendListItem2.m_social = m_social;
				friendListItem2.transform.SetParent(m_content, worldPositionStays: false);
				friendListItem2.Init(state.m_friendId, state.m_name, this);
				friendListItem2.Online = state.m_online;
			}
			if (CurrSelected != null && CurrSelected.Id == state.m_friendId)
			{
				CurrSelected.Close();
			}
		}

		private void UpdateSort()
		{
			Dictionary<string, FriendListItem> dictionary = new Dictionary<string, FriendListItem>();
			Dictionary<string, FriendListItem> dictionary2 = new Dictionary<string, FriendListItem>();
			for (int i = 0; i < m_content.childCount; i++)
			{
				FriendListItem component = m_content.GetChild(i).GetComponent<FriendListItem>();
				if (component != null && component.gameObject.activeInHierarchy)
				{
					if (component.Online)
					{
						dictionary.Add(component.FriendName, component);
					}
					else
					{
						dictionary2.Add(component.FriendName, component);
					}
				}
			}
			foreach (KeyValuePair<string, FriendListItem> item in dictionary)
			{
				item.Value.transform.SetParent(null, worldPositionStays: false);
			}
			foreach (KeyValuePair<string, FriendListItem> item2 in dictionary2)
			{
				item2.Value.transform.SetParent(null, worldPositionStays: false);
			}
			foreach (KeyValuePair<string, FriendListItem> item3 in dictionary)
			{
				item3.Value.transform.SetParent(m_content, worldPositionStays: false);
			}
			foreach (KeyValuePair<string, FriendListItem> item4 in dictionary2)
			{
				item4.Value.transform.SetParent(m_content, worldPositionStays: false);
			}
			m_content.GetComponent<GridLayoutGroup>().enabled = false;
			m_content.GetComponent<GridLayoutGroup>().enabled = true;
		}

		public void OnPressCloseSelection()
		{
			if (CurrSelected != null)
			{
				CurrSelected.Close();
			}
		}

		private void OnDestroy()
		{
			RcClient.Instance.Rc.OnChangeFriendState -= OnChangeFriendState;
		}
	}
}
