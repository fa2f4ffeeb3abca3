/*
 * Runs one chat panel with a single active channel, identified by its id together with its message
 * type. The panel shows incoming messages as stacked MessageView rows and sends the text the user
 * types. For channels of type CMG_NONE, switching channels sends LEAVE for the old channel and
 * NEW_MESSAGES for the new one, and OnDestroy sends LEAVE. Channels of other types instead remove
 * their id from NotReadedMessages. Every message goes through OnChatMessageResponce, whether it
 * comes from the live event (subscribed only while enabled) or from the cached history that
 * OpenChannel replays.
 */
using EntryPoint;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common.Operations;
using Reseption;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social.Chat
{
	public class ChatView : MonoBehaviour
	{
		public int m_startChannelId = 1;

		public MessageView m_messagePref;

		public Color m_firstMessageBg;

		public Color m_secondMessageBg;

		public RectTransform m_messagesList;

		public ScrollRect m_view;

		public Input m_input;

		public Scrollbar m_scrollbar;

		public Text m_headerChatName;

		public ChatBanHammerDlg m_banHammerDlg;

		public Button m_inviteToClan;

		public Button m_turnTo;

		public Transform m_menu;

		public Text m_menuUserName;

		private int m_iActiveChannelId;

		/// <summary>
		/// Highest message id shown in the current channel. It is reset to -1 on each switch, so
		/// any id of 0 or more is accepted.
		/// </summary>
		private int m_lastMessageId = -1;

		private MessageView m_oldMessage;

		private EChatMessageType m_activeType;

		private int m_menuUserId;

		/// <summary>
		/// Returns true only for a channel with this id whose type is not CMG_NONE, so the global
		/// and clan channels never report as active.
		/// </summary>
		public bool IsActive(int iId)
		{
			if (m_activeType == EChatMessageType.CMG_NONE)
			{
				return false;
			}
			return m_iActiveChannelId == iId;
		}

		private void Start()
		{
			m_input.onSubmit += OnSubmitMessage;
			if (m_startChannelId > 0)
			{
				ActivateChannel(EChatMessageType.CMG_NONE, m_startChannelId);
			}
		}

		public void OnPressGlobalChat()
		{
			ActivateChannel(EChatMessageType.CMG_NONE, 1);
		}

		public void OnPressClanChat()
		{
			if (RcClient.Instance.Rc.ClanInfo != null)
			{
				ActivateChannel(EChatMessageType.CMG_NONE, RcClient.Instance.Rc.ClanInfo.m_clanChatChannelId);
			}
		}

		/// <summary>
		/// If a channel of a type other than CMG_NONE was left open, it is reopened under its
		/// current header so that messages cached while the panel was disabled are replayed.
		/// </summary>
		private void OnEnable()
		{
			RcClient.Instance.Rc.OnChatMessageResponce += OnChatMessageResponce;
			if (m_activeType != EChatMessageType.CMG_NONE)
			{
				OpenChannel(m_activeType, m_iActiveChannelId, m_headerChatName.text);
			}
		}

		private void OnDisable()
		{
			RcClient.Instance.Rc.OnChatMessageResponce -= OnChatMessageResponce;
		}

		/// <summary>
		/// Pending row coroutines are stopped before the list is cleared. The cached messages are
		/// then replayed through the live handler, which keeps each message whose id is above the
		/// last one shown.
		/// </summary>
		public void OpenChannel(EChatMessageType eType, int iChannelId, string strName)
		{
			StopAllCoroutines();
			m_headerChatName.text = strName;
			ActivateChannel(eType, iChannelId);
			SChatMessage[] chatMessages = RcClient.Instance.Rc.GetChatMessages(iChannelId).ToArray();
			foreach (SChatMessage message in chatMessages)
			{
				OnChatMessageResponce(message);
			}
		}

		public void OnPressAddToGroup()
		{
			MMO.Client.Unity.Operations.Cl2Rc_TryAddToGroup.SendRequest(RcClient.Instance.Rc, m_iActiveChannelId);
			Invoke("SetActiveInteractableBtn", 2f);
		}

		private void SetActiveInteractableBtn()
		{
		}

		/// <summary>
		/// The LEAVE request uses the old id and type, so it must be sent before they are
		/// overwritten. For example, going from global channel 1 to clan channel 42 sends LEAVE for
		/// 1, then NEW_MESSAGES for 42. Channels of other types send neither request and are marked
		/// read instead.
		/// </summary>
		private void ActivateChannel(EChatMessageType eType, int iId)
		{
			m_lastMessageId = -1;
			if (m_iActiveChannelId != 0 && m_activeType == EChatMessageType.CMG_NONE)
			{
				MMO.Client.Unity.Operations.Cl2Rc_ChatState.SendRequest(RcClient.Instance.Rc, m_iActiveChannelId, EChatSatet.LEAVE);
			}
			if (eType != EChatMessageType.CMG_NONE)
			{
				RcClient.Instance.Rc.NotReadedMessages.Remove(iId);
			}
			m_iActiveChannelId = iId;
			m_activeType = eType;
			m_input.gameObject.SetActive(value: true);
			if (eType == EChatMessageType.CMG_NONE)
			{
				MMO.Client.Unity.Operations.Cl2Rc_ChatState.SendRequest(RcClient.Instance.Rc, m_iActiveChannelId, EChatSatet.NEW_MESSAGES);
			}
			// The list height drops to zero and every row is destroyed; OnNewMessage adds each new
			// row's height back.
			m_messagesList.sizeDelta = new Vector2(m_messagesList.sizeDelta.x, 0f);
			for (int i = 0; i < m_messagesList.childCount; i++)
			{
				AppEntry.DestroyGameObject(m_messagesList.GetChild(i).gameObject, 0f);
			}
		}

		private void OnDestroy()
		{
			if (m_iActiveChannelId != 0 && m_activeType == EChatMessageType.CMG_NONE)
			{
				MMO.Client.Unity.Operations.Cl2Rc_ChatState.SendRequest(RcClient.Instance.Rc, m_iActiveChannelId, EChatSatet.LEAVE);
			}
		}

		/// <summary>
		/// Does nothing if the text is empty or no channel is selected. While the user is banned, a
		/// CMG_NONE send is replaced by a local system row (empty name, id 0) showing the ban end
		/// date, which is now plus ChatBannedMinutesTime minutes; the typed text is kept. Channels
		/// of other types still send.
		/// </summary>
		public void OnSubmitMessage()
		{
			if (m_input.text.Length == 0 || m_iActiveChannelId == 0)
			{
				return;
			}
			if (m_activeType == EChatMessageType.CMG_NONE && RcClient.Instance.Rc.ChatBannedMinutesTime > 0)
			{
				DateTime dateTime = DateTime.Now.AddMinutes(RcClient.Instance.Rc.ChatBannedMinutesTime);
				StartCoroutine(OnNewMessage(0, 99, string.Empty, LocalizedText.GetText("SOCIAL.CHAT_BANNED") + dateTime.ToShortDateString(), 0, "--:--", 999, isVip: false));
			}
			else
			{
				MMO.Client.Unity.Operations.Cl2Rc_ChatMessage.SendRequest(RcClient.Instance.Rc, m_iActiveChannelId, m_activeType, m_input.text);
				m_input.text = string.Empty;
			}
		}

		/// <summary>
		/// Ignores messages for another channel or type, and any message whose id is not above the
		/// last one shown. For example, after id 7, a repeated 7 or a late 6 is dropped.
		/// </summary>
		private void OnChatMessageResponce(SChatMessage message)
		{
			if (m_iActiveChannelId != message.m_iChannelId || m_activeType != message.m_eType)
			{
				return;
			}
			if (m_lastMessageId >= message.m_iMessageId)
			{
				return;
			}
			m_lastMessageId = message.m_iMessageId;
			if (message.m_eType != EChatMessageType.CMG_NONE)
			{
				RcClient.Instance.Rc.NotReadedMessages.Remove(message.m_iChannelId);
			}
			StartCoroutine(OnNewMessage(message.m_iAccId, message.m_accLevel, message.m_strName, message.m_strMessage, message.m_iMessageId, message.m_strTime, message.m_iAccountType, message.m_isVip));
		}

		/// <summary>
		/// Reads the message text height one frame after the row is created, and the row height is
		/// that value plus 20, so a text height of 30 gives 50. Each row is placed at the previous
		/// row's y plus the previous row's height, and the list grows by the new row's height. One
		/// frame later the scrollbar is set to 1.
		/// </summary>
		private IEnumerator OnNewMessage(int iAccId, int level, string strName, string strMessage, int id, string strTime, int iAccType, bool isVip)
		{
			MessageView message = UnityEngine.Object.Instantiate(m_messagePref);
			message.Level = level;
			message.Name = strName;
			message.Time = strTime;
			message.Message = strMessage;
			message.transform.SetParent(m_messagesList.transform, worldPositionStays: false);
			message.BgColor = ((id % 2 == 0) ? m_firstMessageBg : m_secondMessageBg);
			message.AccId = iAccId;
			message.Init(this, iAccType, isVip);
			// Swapped before the first yield, so rows started in the same frame still chain in the
			// order they were created.
			MessageView oldMsg = m_oldMessage;
			m_oldMessage = message;
			yield return null;
			message.ElementPos = Vector3.zero;
			message.ElementSize = new Vector2(message.GetComponent<RectTransform>().sizeDelta.x, 20f + message.m_message.GetComponent<RectTransform>().sizeDelta.y);
			message.GetComponent<RectTransform>().sizeDelta = message.ElementSize;
			m_messagesList.sizeDelta = new Vector2(m_messagesList.sizeDelta.x, m_messagesList.sizeDelta.y + message.ElementSize.y);
			if (oldMsg != null)
			{
				Vector3 localPosition = new Vector3(message.transform.localPosition.x, oldMsg.ElementPos.y + oldMsg.ElementSize.y, message.transform.localPosition.z);
				message.ElementPos = localPosition;
				message.transform.localPosition = localPosition;
			}
			yield return null;
			m_scrollbar.value = 1f;
		}

		/// <summary>
		/// Stores the account id used by the menu actions below; each of them sends for
		/// m_menuUserId and then closes the menu.
		/// </summary>
		public void OnPressName(int accId, string strName)
		{
			m_menuUserId = accId;
			m_menuUserName.text = strName;
			m_menu.gameObject.SetActive(value: true);
		}

		public void OnPressExitFromMenu()
		{
			m_menu.gameObject.SetActive(value: false);
		}

		public void OnPressInviteToClan()
		{
			MMO.Client.Unity.Operations.Cl2Rc_InviteToClan.SendRequest(RcClient.Instance.Rc, m_menuUserId);
			m_menu.gameObject.SetActive(value: false);
		}

		public void OnPressInviteToGroup()
		{
			MMO.Client.Unity.Operations.Cl2Rc_TryAddToGroup.SendRequest(RcClient.Instance.Rc, m_menuUserId);
			m_menu.gameObject.SetActive(value: false);
		}

		public void OnPressInviteToFriend()
		{
			MMO.Client.Unity.Operations.Cl2Rc_TryAddFriend.SendRequest(RcClient.Instance.Rc, m_menuUserId);
			m_menu.gameObject.SetActive(value: false);
		}

		public void OnPressTurnTo()
		{
			m_input.text = m_menuUserName.text + ", ";
			m_menu.gameObject.SetActive(value: false);
		}

		private void Update()
		{
			if (UnityEngine.Input.GetKeyDown(KeyCode.Return))
			{
				OnSubmitMessage();
			}
		}
	}
}
