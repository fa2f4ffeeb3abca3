/*
 * Hides m_content at start, then every 0.2 seconds shows it only while NotReadedMessages is not
 * empty.
 */
using Reseption;
using UnityEngine;

namespace UI.Social.Chat
{
	public class ActiveIfNotReadMsg : MonoBehaviour
	{
		public Transform m_content;

		private void Start()
		{
			m_content.gameObject.SetActive(value: false);
			InvokeRepeating("OnUpdate", 0.2f, 0.2f);
		}

		private void OnUpdate()
		{
			m_content.gameObject.SetActive(RcClient.Instance.Rc.NotReadedMessages.Count > 0);
		}
	}
}
