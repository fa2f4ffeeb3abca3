/*
 * Shows or hides its game object by comparing the local player's team with m_iTeamId whenever the
 * local team changes.
 */
using MMO.Common.NetData;
using UnityEngine;
using System.Collections;

namespace Rules
{
    public class TeamVisibleChange : MonoBehaviour
    {
		public int m_iTeamId;
		public bool m_bVisibleIfFriend;
		public bool m_bVisibleIfEnamy;
	
	
		/// <summary>
		/// Polls once per frame until the rules object exists, subscribes once, and then the
		/// coroutine ends.
		/// </summary>
		System.Collections.IEnumerator Start()
		{
			while(true) 
			{
                if ( Core.Game.Instance.Rules == null )
				{
					yield return null;
					continue;
				}
				
				Core.Game.Instance.Rules.onChangeLocalPlayerTeam += OnChangeLocalPlayerTeam;
				break;
			}
		}

		public void OnDestroy() 
		{
            if (Core.Game.Instance.Rules != null)
			    Core.Game.Instance.Rules.onChangeLocalPlayerTeam -= OnChangeLocalPlayerTeam;
		}

		private void OnChangeLocalPlayerTeam(  )
		{
			// m_bVisibleIfEnamy takes priority when both flags are set; with neither flag set, the
			// object's active state is left unchanged.
			if( m_bVisibleIfEnamy )
               gameObject.SetActive (Core.Game.Instance.Rules.LocalPlayer.Item.Team != m_iTeamId); 
			else
			if( m_bVisibleIfFriend )
               gameObject.SetActive (Core.Game.Instance.Rules.LocalPlayer.Item.Team == m_iTeamId); 
		}
	}
}
