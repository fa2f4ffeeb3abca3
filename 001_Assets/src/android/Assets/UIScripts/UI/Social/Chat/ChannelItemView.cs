/*
 * Holds the data for one chat channel entry: its channel id, the last message id, active and
 * inactive visuals, a button and a label.
 */
using Reseption;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social.Chat
{
	public class ChannelItemView : MonoBehaviour
	{
		public int LastMessageId { get; set; }

		public Transform m_active;

		public Transform m_noactive;

		public int m_chatChannelId;

		public Button m_activationBtn;

		public Text m_channelName;
	}
}
