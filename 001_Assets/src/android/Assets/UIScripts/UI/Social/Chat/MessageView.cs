/*
 * Displays one chat row. ChatView sets the fields and then calls Init, which colours the name
 * label and can turn a link message into a button. Update copies ElementPos to localPosition every
 * frame, so the row must be moved through ElementPos rather than through its transform.
 */
using MMO.Common.Operations;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social.Chat
{
	public class MessageView : MonoBehaviour
	{
		public Text m_name;

		public Text m_message;

		public Text m_time;

		public Text m_level;

		public Image m_bg;

		public CanvasGroup m_canvasGroup;

		public Button m_buttonShowMenu;

		public Button m_buttonCkickToName;

		public Button m_linkButton;

		public Transform m_menu;

		private string m_strName;

		public Vector3 ElementPos { get; set; }

		public Vector2 ElementSize { get; set; }

		public int AccId { get; set; }

		public Color BgColor
		{
			set
			{
				m_bg.color = value;
			}
		}

		public string Name
		{
			get
			{
				return m_strName;
			}
			set
			{
				m_strName = value;
			}
		}

		public string LableName
		{
			set
			{
				m_name.text = value + ":";
			}
		}

		public int Level
		{
			set
			{
				m_level.text = value.ToString();
			}
		}

		public string Time
		{
			set
			{
				m_time.text = value;
			}
		}

		public string Message
		{
			get
			{
				return m_message.text;
			}
			set
			{
				m_message.text = value;
			}
		}

		/// <summary>
		/// Name and Message must be set before this call, because both the label and the link check
		/// read them. For VIP senders or system rows, a message longer than 10 characters that
		/// starts with "http" is moved onto m_linkButton, which opens its own text as a URL, and
		/// the plain message is cleared.
		/// </summary>
		public void Init(ChatView chat, int iAccType, bool vip)
		{
			SetLableName(iAccType, vip);
			m_buttonShowMenu.onClick.AddListener(delegate
			{
			});
			m_buttonCkickToName.onClick.AddListener(delegate
			{
				chat.OnPressName(AccId, m_strName);
			});
			if (vip || Name == string.Empty)
			{
				if (Message.Length > 10 && Message[0] == 'h' && Message[1] == 't' && Message[2] == 't' && Message[3] == 'p')
				{
					m_linkButton.gameObject.SetActive(value: true);
					m_linkButton.GetComponentInChildren<Text>().text = Message;
					m_linkButton.onClick.AddListener(delegate
					{
						Application.OpenURL(m_linkButton.GetComponentInChildren<Text>().text);
					});
					Message = string.Empty;
				}
			}
		}

		private void Update()
		{
			base.transform.localPosition = ElementPos;
		}

		/// <summary>
		/// An empty Name marks a system row, labelled System. In a system row, a message starting
		/// with '!' is rewritten as a localized ban notice wrapped around the rest of the text, so
		/// "!abc" places "abc" between the two localized parts. Named senders with account type 777
		/// or 999 get their own colours; VIP senders of any other type get a third colour.
		/// </summary>
		private void SetLableName(int iAccType, bool vip)
		{
			string label = Name;
			if (label == string.Empty)
			{
				label = "<color=#FF0000>System</color>";
				if (Message[0] == '!')
				{
					string bannedName = Message.Substring(1);
					Message = LocalizedText.GetText("SOCIAL.CHAT_BANNED_BEGIN") + " '" + bannedName + "' " + LocalizedText.GetText("SOCIAL.CHAT_BANNED_END");
				}
			}
			else
			{
				switch (iAccType)
				{
				case 777:
					label = "<color=#FF0000>" + label + "</color>";
					break;
				case 999:
					label = "<color=#AAFF00>" + label + "</color>";
					break;
				default:
					if (vip)
					{
						label = "<color=#AAAA00>" + label + "</color>";
					}
					break;
				}
			}
			LableName = label;
		}
	}
}
