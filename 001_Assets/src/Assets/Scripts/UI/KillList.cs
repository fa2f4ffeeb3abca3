/*
 * Shows a kill feed: it subscribes to the game's kill event for its whole lifetime and adds a row
 * under itself for each kill, naming the killer, the target and the weapon icon. Each row is
 * destroyed after 2.5 seconds.
 */
using Core;
using EntryPoint;
using LevelObjects;
using MMO.Client.Unity.Reseption;
using Reseption;
using UnityEngine;

namespace UI
{
  public class KillList : MonoBehaviour
  {
    public KillListElement m_cellPref;

    private void Start() => Game.Instance.GameRules_OnKill += new System.Action<string, string, int>(this.OnKill);

    private void OnDestroy()
    {
      Game.Instance.GameRules_OnKill -= new System.Action<string, string, int>(this.OnKill);
    }

    private void OnKill(string killer, string target, int weaponId)
    {
      KillListElement killListElement = Object.Instantiate<KillListElement>(this.m_cellPref);
      // Destruction is scheduled right away, so the feed trims itself without tracking rows.
      AppEntry.DestroyGameObject(killListElement.gameObject, 2.5f);
      killListElement.transform.SetParent(this.transform, false);
      // The local player's own kills read "You" in green; other names go through localization.
      if (killer == RcClient.Instance.Rc.UserName)
      {
        killListElement.m_caster.text = "You";
        killListElement.m_caster.color = Color.green;
      }
      else
        killListElement.m_caster.text = Game.Instance.LocalizeString(killer);
      killListElement.m_target.text = Game.Instance.LocalizeString(target);
      killListElement.m_weapon.sprite = Factory.Instance.m_weapons[weaponId].m_icon;
    }
  }
}
