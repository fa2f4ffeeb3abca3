/*
 * One row in the friend list. Init stores the id, the name and the owning FriendList, and Online
 * switches between the online and offline visuals. Every frame, Update shows the selected look
 * only when this row is the owner's CurrSelected and the friend page is visible, and shows an
 * unread marker while NotReadedMessages contains Id. OnPress makes this row the selection and
 * passes its id and name to the social dialog.
 */
using MMO.Client.Unity.Reseption;
using Reseption;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social.Friends
{
	public class FriendListItem : MonoBehaviour
	{
		public Text m_name;

		public Transform m_online;

		public Transform m_offline;

		public Transform m_active;

		public Transform m_noactive;

		public SocialDlg m_social;

		public Transform m_noReadedMsg;

		private bool m_bIsOnline;

		public int Id { get; private set; }

		public string FriendName { get; private set; }

		public FriendList Owner { get; private set; }

		public bool Online
		{
			get
			{
				return m_bIsOnline;
			}
			set
			{
				m_bIsOnline = value;
				m_online.gameObject.SetActive(value);
				m_offline.gameObject.SetActive(!value);
			}
		}

		public void Init(int id, string strName, FriendList owner)
		{
			Id = id;
			FriendName = strName;
			Owner = owner;
			m_name.text = FriendName;
		}

		private void Update()
		{
			if (Owner.CurrSelected == this && m_social.m_friendPage.gameObject.activeInHierarchy)
			{
				m_active.gameObject.SetActive(value: true);
				m_noactive.gameObject.SetActive(value: false);
			}
			else
			{
				m_active.gameObject.SetActive(value: false);
				m_noactive.gameObject.SetActive(value: true);
			}
			m_noReadedMsg.gameObject.SetActive(RcClient.Instance.Rc.NotReadedMessages.Contains(Id));
		}

		public void Close()
		{
		}

		public void OnPress()
		{
			Owner.CurrSelected = this;
			m_social.OnSelectFriend(Id, FriendName);
		}
	}
}
