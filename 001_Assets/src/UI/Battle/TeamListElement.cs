/*
 * Fills one scoreboard row from a player info record: localized name, kills, deaths, gold and xp,
 * plus the selection marker when bSelected is true.
 */
using UnityEngine;
using Core;
using MMO.Client.Unity;
using MMO.DbProxy;

namespace UI.Battle
{
    public class TeamListElement : MonoBehaviour
    {
        public UnityEngine.UI.Text m_name;
        public UnityEngine.UI.Text m_kills;
        public UnityEngine.UI.Text m_death;
        public UnityEngine.UI.Text m_golds;
        public UnityEngine.UI.Text m_xp;
        public Transform m_selected;

        public void Init(MMO.Client.Unity.World.Rules.PlayerInfo info, bool bSelected)
        {
            // Only the name goes through localization; the counters are printed as plain numbers.
            m_name.text = Game.Instance.LocalizeString(info.Name);
            m_kills.text = info.Kills.ToString();
            m_death.text = info.Deads.ToString();
            m_golds.text = info.Golds.ToString();
            m_xp.text = info.Xp.ToString();

            m_selected.gameObject.SetActive(bSelected);
        }
    }

}
