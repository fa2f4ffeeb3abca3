/*
 * Results dialog shown at the end of a battle. Init adds one row per player, sorted by kills, to
 * the own-team or enemy-team list. It marks the local player's row and shows victory or defeat
 * only when the mode has an enemy team. The exit button shows an ad, ends the game and loads the
 * hangar scene.
 */
using Core;
using MMO.Client.Unity;
using MMO.Client.Unity.World.Rules;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

namespace UI.Battle
{
    public class GameFinalDlg : MonoBehaviour
    {
        public Transform m_myTeamList;
        public Transform m_enamyTeamList;
        public TeamListElement m_teamListElementPref;
        public Button m_exit;
        public Transform m_enamyTeam;
        public Transform m_victory;
        public Transform m_defeat;

        private List<PlayerInfo> m_arInfo;
        public void Init(int iWinnerTeam, List<PlayerInfo> info)
        {
            m_arInfo = info;
            var myId = Core.Game.Instance.NetGame.Avatar.Id;
            // The key 1000000 - Kills sorts by kills, highest first: 12 kills (key 999988) comes
            // before 5 kills (key 999995).
            foreach (var playerInfo in info.OrderBy(k => 1000000 - k.Kills))
            {
                var el = Instantiate(m_teamListElementPref);
                // Without an enemy team, every row goes to the own-team list.
                if (Core.Game.Instance.NetGame.Avatar.Team == playerInfo.Team || !(Core.Game.Instance.Rules.HaveEnamyTeam))
                {
                    el.transform.SetParent(m_myTeamList, false);
                }
                else
                {
                    el.transform.SetParent(m_enamyTeamList, false);
                }
                el.Init(playerInfo, myId == playerInfo.AvatarId);
            }

            m_exit.onClick.AddListener(OnExit);

            m_victory.gameObject.SetActive(false);
            m_defeat.gameObject.SetActive(false);
            // Victory or defeat is shown only when there is an enemy team; otherwise both stay
            // hidden.
            if (Game.Instance.Rules.HaveEnamyTeam)
            {
                if (Core.Game.Instance.NetGame.Avatar.Team == iWinnerTeam)
                {
                    m_victory.gameObject.SetActive(true);
                }
                else
                {
                    m_defeat.gameObject.SetActive(true);
                }
            }
            m_enamyTeam.gameObject.SetActive(Core.Game.Instance.Rules.HaveEnamyTeam);
        }

       



        void Start()
        {
        }

        void OnDestroy()
        {
            m_exit.onClick.RemoveAllListeners();
        }

        private void OnExit()
        {
            AdsManager.Instance.Show();
            Core.Game.Instance.EndGame();

            Application.LoadLevel("MechAngar");
        }
    }
}
