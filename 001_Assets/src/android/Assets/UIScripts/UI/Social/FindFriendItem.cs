/*
 * One search result row, holding the found account id, a name label and an add button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social
{
	public class FindFriendItem : MonoBehaviour
	{
		public Button m_add;

		public Text m_name;

		public int AccId { get; set; }
	}
}
