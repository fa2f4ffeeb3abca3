/*
 * Battle pause menu that opens the options dialog under the owning canvas, closes itself, or
 * leaves the battle.
 */
using MMO.Common;
using UI.Battle;
using UnityEngine;

namespace UI
{
    public class BattleMenuDlg : MonoBehaviour
    {
        public Transform m_optionsDlgPref = null;
        public Canvas m_owner = null;

        /// <summary>
        /// Being static, the count is shared by every instance and kept across scene loads; it
        /// grows by one on each exit through this menu.
        /// </summary>
        private static int s_BattlesStartCount = 0;

        public BattleUi BattleUi { get; set; }

        public void OnShowOptionsDlg()
        {
            Transform newDlg = Instantiate<Transform>(m_optionsDlgPref);
            newDlg.SetParent(m_owner.transform, false);
        }

        public void OnPressOk()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Dumps the battle stats, loads the "Start" scene, then disconnects both the Rc client and
        /// the battle connection; BattleUi must be set before this is pressed.
        /// </summary>
        public void OnPressExitGame()
        {
            this.BattleUi.DumpStats();
            ++s_BattlesStartCount;
            UnityEngine.Application.LoadLevel("Start");

            Reseption.RcClient.Instance.Disconnect();
            Core.Game.Instance.NetGame.SetDisconnected(ExitGames.Client.Photon.StatusCode.Disconnect);
        }

    }
}
