/*
 * Friend search dialog. OnPressFind sends the typed name only if it has at least 3 characters.
 * Responce_FindFriend rebuilds the result rows from the returned pairs of id and name. m_items
 * keeps the rows it created so that ClearItems can destroy them before each new result and after
 * an invite is sent.
 */
using MMO.Client.Unity.Operations;
using MMO.Common;
using Reseption;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social.Friends
{
	public class FindFriendDlg : MonoBehaviour
	{
		public FindFriendItem m_itemPref;

		public Transform m_content;

		public InputField m_inputName;

		public Text m_msg;

		private List<FindFriendItem> m_items = new List<FindFriendItem>();

		private void SetMessage(string msg)
		{
			m_msg.text = msg;
		}

		public void OnPressFind()
		{
			SetMessage("Processing....");
			if (m_inputName.text.Length < 3)
			{
				SetMessage("At least 3 letters!");
			}
			else
			{
				Cl2Rc_FindFriend.SendRequest(RcClient.Instance.Rc, m_inputName.text, Responce_FindFriend);
			}
		}

		/// <summary>
		/// For every outcome, the old message and rows are cleared first. A failure code shows a
		/// generic error, and an empty result shows "Not found" and creates no rows.
		/// </summary>
		private void Responce_FindFriend(IOperationHandler handler, EOpRet retCode)
		{
			SetMessage(string.Empty);
			ClearItems();
			if (retCode != EOpRet.Success)
			{
				SetMessage("<color=#FF0000>Unknown error, try later.</color>");
				return;
			}
			Cl2Rc_FindFriend.Handler findHandler = handler as Cl2Rc_FindFriend.Handler;
			if (findHandler.Response.m_arNames.Count == 0)
			{
				SetMessage("<color=#FFFF00>Not found :(</color>");
			}
			foreach (KeyValuePair<int, string> found in findHandler.Response.m_arNames)
			{
				FindFriendItem item = Object.Instantiate(m_itemPref, m_content, worldPositionStays: false);
				item.AccId = found.Key;
				item.m_name.text = found.Value;
				// Each iteration declares its own item, so every button sends the invite for its
				// own row.
				item.m_add.onClick.AddListener(delegate
				{
					OnPressAdd(item);
				});
				m_items.Add(item);
			}
		}

		private void ClearItems()
		{
			foreach (FindFriendItem item in m_items)
			{
				Object.Destroy(item.gameObject);
			}
			m_items.Clear();
		}

		public void OnPressAdd(FindFriendItem item)
		{
			Cl2Rc_TryAddFriend.SendRequest(RcClient.Instance.Rc, item.AccId, null);
			ClearItems();
			SetMessage("<color=#00FF00>Invitation sent.</color>\n<size=20>You will become friends when the player accepts the invitation.</size>");
		}
	}
}
