/*
 * Dialog for banning a chat user. Callers set ChannelId, AcclId, UserName and Message before
 * enabling it, because OnEnable reads UserName. The hour buttons stay hidden until
 * OnActivateBanHammer is called, and Ban sends the request and then closes the dialog.
 */
using Reseption;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social.Chat
{
	public class ChatBanHammerDlg : MonoBehaviour
	{
		public int ChannelId { get; set; }

		public int AcclId { get; set; }

		public string UserName { get; set; }

		public string Message { get; set; }

		public Text m_userName;

		public Transform m_buttons;

		private void OnEnable()
		{
			m_userName.text = UserName;
			m_buttons.gameObject.SetActive(value: false);
		}

		public void OnActivateBanHammer()
		{
			m_buttons.gameObject.SetActive(value: true);
		}

		public void Ban(int iHours)
		{
			RcClient.Instance.Rc.TryBanChat(ChannelId, UserName, Message, iHours, AcclId);
			Exit();
		}

		public void Exit()
		{
			base.gameObject.SetActive(value: false);
		}
	}
}
