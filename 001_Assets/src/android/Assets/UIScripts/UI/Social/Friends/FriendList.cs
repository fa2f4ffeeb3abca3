/*
 * Friend list panel. Start creates one FriendListItem under m_content for each entry in Friends,
 * then handles OnChangeFriendState events until the panel is destroyed. Rows are found by scanning
 * the children of m_content for a matching Id, so the hierarchy itself is the list. UpdateSort
 * reorders the children so that online friends come before offline ones.
 */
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

		/// <summary>
		/// CurrSelected must be set. On success, a built state with m_friend set to false is passed
		/// to OnChangeFriendState, so the row is removed the same way as for a change pushed by the
		/// server.
		/// </summary>
		public void OnPressRemoveFriend()
		{
			m_social.OnPressOpenFindFriendDlg();
			Cl2Rc_DeleteFriend.SendRequest(RcClient.Instance.Rc, CurrSelected.Id, Resporce_Cl2Rc_DeleteFriend);
		}

		private void Resporce_Cl2Rc_DeleteFriend(IOperationHandler handler, EOpRet retCode)
		{
			MMO.Common.Operations.Cl2Rc_DeleteFriend.Response response = handler.GetResponse() as MMO.Common.Operations.Cl2Rc_DeleteFriend.Response;
			if (response.m_success)
			{
				Rc2Cl_ChangeFriendState dataContainer = new Rc2Cl_ChangeFriendState
				{
					m_friend = false,
					m_online = false,
					m_name = "_DELETED",
					m_friendId = response.m_friendId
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

		/// <summary>
		/// If the row exists, a state with m_friend false destroys it; otherwise its online flag is
		/// updated, and the list is resorted only when the flag changed. An unknown id with
		/// m_friend true adds a new row at the end without resorting. Whenever the affected id is
		/// the selected one, CurrSelected.Close is called.
		/// </summary>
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
				FriendListItem newItem = Object.Instantiate(m_friendListItemPref);
				newItem.m_social = m_social;
				newItem.transform.SetParent(m_content, worldPositionStays: false);
				newItem.Init(state.m_friendId, state.m_name, this);
				newItem.Online = state.m_online;
			}
			if (CurrSelected != null && CurrSelected.Id == state.m_friendId)
			{
				CurrSelected.Close();
			}
		}

		/// <summary>
		/// Collects the active rows into online and offline maps keyed by FriendName, detaches
		/// them, then reattaches the online rows followed by the offline rows. Names must be unique
		/// within each group, because Dictionary.Add throws on a duplicate key. Inactive rows are
		/// never moved, so they end up ahead of the reattached rows. Turning the GridLayoutGroup
		/// off and on again makes it lay out the new order.
		/// </summary>
		private void UpdateSort()
		{
			Dictionary<string, FriendListItem> online = new Dictionary<string, FriendListItem>();
			Dictionary<string, FriendListItem> offline = new Dictionary<string, FriendListItem>();
			for (int i = 0; i < m_content.childCount; i++)
			{
				FriendListItem component = m_content.GetChild(i).GetComponent<FriendListItem>();
				if (component != null && component.gameObject.activeInHierarchy)
				{
					if (component.Online)
					{
						online.Add(component.FriendName, component);
					}
					else
					{
						offline.Add(component.FriendName, component);
					}
				}
			}
			foreach (KeyValuePair<string, FriendListItem> pair in online)
			{
				pair.Value.transform.SetParent(null, worldPositionStays: false);
			}
			foreach (KeyValuePair<string, FriendListItem> pair in offline)
			{
				pair.Value.transform.SetParent(null, worldPositionStays: false);
			}
			foreach (KeyValuePair<string, FriendListItem> pair in online)
			{
				pair.Value.transform.SetParent(m_content, worldPositionStays: false);
			}
			foreach (KeyValuePair<string, FriendListItem> pair in offline)
			{
				pair.Value.transform.SetParent(m_content, worldPositionStays: false);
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

		/// <summary>
		/// Removes the handler added in Start.
		/// </summary>
		private void OnDestroy()
		{
			RcClient.Instance.Rc.OnChangeFriendState -= OnChangeFriendState;
		}
	}
}
