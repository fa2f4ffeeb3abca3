/*
 * Drives one HUD weapon button that is bound to a slot type. Each frame, Update finds the local
 * player's weapon controller for that slot and mirrors its icon, ammo, cooldown and reload onto
 * the UI. When the controller's InstanceId changes, Update resets the visuals before passing the
 * ammo text to UpdateBulletsLable, which redraws only when the counts change. OnActivate and
 * DropWeapon are button handlers that repeat the same lookup. Activation fires item and grenade
 * slots once and makes any other slot the active weapon. Dropping sends a server request with the
 * controller id and slot type.
 */
using UnityEngine;
using MMO.Client.Unity;

namespace UI
{
    public class LocalPlayerWeaponSlot : MonoBehaviour
    {
        public UnityEngine.UI.Text m_bulletsCount;
        public UnityEngine.UI.Image m_icon;
        public UnityEngine.UI.Image m_cooldown;
        public UnityEngine.CanvasGroup m_canvasGroup;
        /// <summary>
        /// Slot type this button is bound to; every lookup uses the first non-null controller whose
        /// Slot.Type equals it.
        /// </summary>
        public MMO.DbProxy.StaticData.EWeaponSlotType m_weaponSlotType;
        public UnityEngine.UI.Button m_dropWeapon;

        /// <summary>
        /// Last counts written to the label; Update sets both to -999 on a weapon change so the
        /// next UpdateBulletsLable call sees a difference and redraws.
        /// </summary>
        private int m_oldBulletsCount = 0;
        private int m_oldStorageBulletsCount = 0;
        /// <summary>
        /// Pushed into controller.IsEnable on every frame the slot has a weapon; when false the
        /// slot is dimmed to 0.5 alpha.
        /// </summary>
        private bool m_isEnable = true;
        /// <summary>
        /// -1 means no weapon is shown; Update compares it with controller.InstanceId to detect a
        /// new or swapped weapon.
        /// </summary>
        private int m_currInstanceId = -1;

        public void OnActivate()
        {
            foreach (var w in Core.Game.Instance.Rules.LocalPlayer.WeaponControllers)
            {
                if (w == null || w.Slot == null)
                    continue;
                else if (w.Slot.Type == m_weaponSlotType)
                {
                    // Item and grenade slots fire once on tap instead of becoming the active
                    // weapon.
                    if (w.Slot.Type == MMO.DbProxy.StaticData.EWeaponSlotType.ITEM)
                        w.OneShoot();
                    else if (w.Slot.Type == MMO.DbProxy.StaticData.EWeaponSlotType.GRENADE)
                        w.OneShoot();
                    else
                        Core.Game.Instance.Rules.LocalPlayer.SetActiveWeapon(w);
                    // Only the first matching controller is acted on.
                    break;
                }
            }
        }

        public void DropWeapon()
        {
            Core.Weapon.WeaponController controller = null;
            foreach (var w in Core.Game.Instance.Rules.LocalPlayer.WeaponControllers)
            {
                if (w == null || w.Slot == null)
                    continue;
                else if (w.Slot.Type == m_weaponSlotType)
                {
                    controller = w;
                    break;
                }
            }
            if (controller != null)
            {
                // Sends the controller id and the slot type as an int; nothing is sent when no
                // controller has this slot type.
                MMO.Client.Unity.Operations.Cl2Sv_DropWeapon.SendRequest(Core.Game.Instance.NetGame, controller.Id, (int)m_weaponSlotType);
            }
        }

        private void UpdateBulletsLable(Core.Weapon.WeaponController controller)
        {
            if (m_bulletsCount == null)
                return;
            // Redraws only when either count differs from the cached pair, so frames with the same
            // clip and storage counts leave the text alone.
            if (controller.BaseWeapon.CurrBulletsCount != m_oldBulletsCount ||
                controller.BaseWeapon.StorageBulletsCount != m_oldStorageBulletsCount)
            {
                m_oldBulletsCount = controller.BaseWeapon.CurrBulletsCount;
                m_oldStorageBulletsCount = controller.BaseWeapon.StorageBulletsCount;
                // A negative clip count shows an empty label.
                if (m_oldBulletsCount < 0)
                {
                    m_bulletsCount.text = string.Empty;
                }
                else if (StaticDb.Instance.weapon[controller.BaseWeapon.Id].bullets_count.Value == 1)
                {
                    m_bulletsCount.text = (m_oldBulletsCount + m_oldStorageBulletsCount).ToString();
                }
                else
                {
                    m_bulletsCount.text = string.Concat(m_oldBulletsCount.ToString(),
                        "/", m_oldStorageBulletsCount.ToString());
                }
            }
        }


        void Update()
        {
            if (Core.Game.Instance.Rules.LocalPlayer == null)
                return;
            Core.Weapon.WeaponController controller = null;

            foreach (var w in Core.Game.Instance.Rules.LocalPlayer.WeaponControllers)
            {
                if (w == null || w.Slot == null)
                    continue;
                else if (w.Slot.Type == m_weaponSlotType)
                {
                    controller = w;
                    break;
                }
            }
            // No weapon in this slot, or clip plus storage equal to zero: dim, disable and blacken
            // the slot, and reset m_currInstanceId so a later weapon triggers a full refresh.
            if (controller == null || (controller.BaseWeapon.CurrBulletsCount + controller.BaseWeapon.StorageBulletsCount) == 0)
            {
                m_canvasGroup.alpha = 0.5f;
                m_canvasGroup.interactable = false;
                m_icon.color = Color.black;
                m_currInstanceId = -1;

                if (m_bulletsCount != null)
                    m_bulletsCount.text = string.Empty;
                if (m_dropWeapon != null)
                    m_dropWeapon.gameObject.SetActive(false);
            }
            else
            {
                // Icon, interactability and the drop button are refreshed only on a weapon change;
                // passive weapons stay non-interactable.
                if (m_currInstanceId != controller.InstanceId)
                {
                    m_oldBulletsCount = -999;
                    m_oldStorageBulletsCount = -999;

                    m_icon.sprite = controller.m_icon;
                    m_icon.color = Color.white;
                    m_canvasGroup.interactable = !(controller.WeaponType == MMO.DbProxy.StaticData.EWeaponType.PASSIVE);
                    m_canvasGroup.alpha = 1.0f;
                    if (m_dropWeapon != null)
                        m_dropWeapon.gameObject.SetActive(true);
                }
                m_currInstanceId = controller.InstanceId;

                // Alpha is recomputed every frame from IsCanFire, overriding the 1.0 set on a
                // weapon change.
                if (!controller.IsCanFire())
                    m_canvasGroup.alpha = 0.5f;
                else
                    m_canvasGroup.alpha = 1.0f;

                UpdateBulletsLable(controller);

                // The cooldown fill shows only for cooldowns above 0.5 and falls from 1 to 0 as
                // CooldownProgress rises.
                if (controller.BaseWeapon.Cooldown > 0.5f)
                {
                    m_cooldown.fillAmount = 1.0f - controller.BaseWeapon.CooldownProgress;
                }
                else
                {
                    m_cooldown.fillAmount = 0;
                }
                // Reload overrides the cooldown fill, e.g. ReloadProgress 0.25 gives fillAmount
                // 0.75.
                if (controller.BaseWeapon.State == MMO.Common.Operations.EWeaponState.Reload)
                {
                    m_cooldown.fillAmount = 1.0f - controller.BaseWeapon.ReloadProgress;
                }
                controller.IsEnable = m_isEnable;
                if (!m_isEnable)
                    m_canvasGroup.alpha = 0.5f;
            }
        }
    }
}
