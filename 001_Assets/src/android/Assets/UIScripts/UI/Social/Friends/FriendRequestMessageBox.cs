/*
 * Popup for incoming friend requests, which starts invisible and ignores input. Each request event
 * stores the sender's name and id and fades the box in. OK sends Cl2Rc_AddFriendSuccess for the
 * stored id and hides the box; Cancel only hides it.
 */
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using MMO.Common.NetData;
using Reseption;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social.Friends
{
	public class FriendRequestMessageBox : MonoBehaviour
	{
		public Text m_frienName;

		public CanvasGroup m_canvasGroup;

		/// <summary>
		/// Stays -1 until a request arrives; a later request overwrites it, so OK answers the most
		/// recent request.
		/// </summary>
		private int m_id = -1;

		public void Start()
		{
			m_canvasGroup.alpha = 0f;
			m_canvasGroup.interactable = false;
			m_canvasGroup.blocksRaycasts = false;
			RcClient.Instance.Rc.OnAddFriendRequest += OnAddFriendRequest;
		}

		public void OnDestroy()
		{
			RcClient.Instance.Rc.OnAddFriendRequest -= OnAddFriendRequest;
		}

		public void OnPressOk()
		{
			Cl2Rc_AddFriendSuccess.SendRequest(RcClient.Instance.Rc, m_id);
			m_canvasGroup.interactable = false;
			m_canvasGroup.blocksRaycasts = false;
			m_canvasGroup.alpha = 0f;
		}

		public void OnPressCancel()
		{
			m_canvasGroup.interactable = false;
			m_canvasGroup.blocksRaycasts = false;
			m_canvasGroup.alpha = 0f;
		}

		private void OnAddFriendRequest(Rc2Cl_AddFriendRequest request)
		{
			m_frienName.text = request.m_senderName;
			m_id = request.m_senderAccId;
			StartCoroutine(AnimateShow());
		}

		/// <summary>
		/// Adds 0.05 to alpha every 0.05 seconds, which takes about 20 steps to go from 0 to 0.99.
		/// Input is enabled only after the loop ends.
		/// </summary>
		private IEnumerator AnimateShow()
		{
			while (true)
			{
				yield return new WaitForSeconds(0.05f);
				m_canvasGroup.alpha += 0.05f;
				if (m_canvasGroup.alpha >= 0.99f)
				{
					break;
				}
			}
			m_canvasGroup.interactable = true;
			m_canvasGroup.blocksRaycasts = true;
			m_canvasGroup.alpha = 1f;
		}
	}
}
