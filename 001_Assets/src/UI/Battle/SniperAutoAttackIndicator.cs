/*
 * Each frame copies the active weapon's targeting-module progress into a fill image; with no
 * player, weapon or module, the fill keeps its last value.
 */
using UnityEngine;

namespace UI
{
    public class SniperAutoAttackIndicator : MonoBehaviour
    {
        public UnityEngine.UI.Image m_progress;

        void Update()
        {
            if (Core.Game.Instance.Rules.LocalPlayer == null || Core.Game.Instance.Rules.LocalPlayer.ActiveWeapon == null)
                return;
            Core.Weapon.TargeringModule module = Core.Game.Instance.Rules.LocalPlayer.ActiveWeapon.TargeringModule;
            if (module != null)
                m_progress.fillAmount = module.GetProgress();
        }
    }
}
