/*
 * Shows or hides m_object based on Rc.Instance.IsVip, checking once a second while enabled;
 * m_reverce flips this so that non-VIP accounts see it instead.
 */
using MMO.Client.Unity.Reseption;
using System.Collections;
using UnityEngine;

namespace UI
{
	public class ShowIfVip : MonoBehaviour
	{
		public Transform m_object;

		public bool m_reverce;

		private void OnEnable()
		{
			StartCoroutine(UpdateVipView());
		}

		private IEnumerator UpdateVipView()
		{
			while (true)
			{
				if (Rc.Instance.IsVip)
				{
					m_object.gameObject.SetActive(!m_reverce);
				}
				else
				{
					m_object.gameObject.SetActive(m_reverce);
				}
				yield return new WaitForSeconds(1f);
			}
		}
	}
}
