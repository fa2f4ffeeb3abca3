/*
 * Builds up aim time for a sniper weapon. Every 0.1 seconds it adds the elapsed time while the
 * weapon's CheckAttack holds and resets the total to zero otherwise, and auto attack is allowed
 * once the total exceeds m_delayTime. For the local player it can also leave first-person view
 * while the weapon cannot attack and return to it when the weapon can attack again.
 */
using UnityEngine;
using LevelObjects;

namespace Core {
    namespace Weapon {
        public class SniperTargeting : TargeringModule {
            public float m_delayTime = 2.0f;
            public bool m_changeViewModeOnCooldown = false;

            float m_oldCheckWeaponTime;
            float m_timeAccum;
            bool m_inFpsModeOnFire = false;

            /// <summary>
            /// Starts the sampling clock at Init, so the first interval is measured from here.
            /// </summary>
            public override void Init(WeaponController weapon) {
                base.Init(weapon);
                m_oldCheckWeaponTime = Time.time;
                m_timeAccum = 0f;
            }

            public override void OnUpdate() {
                if (!m_weapon.IsEquipped)
                    return;

                // Samples at most every 0.1 seconds and adds the full elapsed interval; for
                // example, two samples 0.12 s apart add 0.12.
                if (Time.time - m_oldCheckWeaponTime > 0.1f) {
                    float elapsed = Time.time - m_oldCheckWeaponTime;
                    m_oldCheckWeaponTime = Time.time;
                    if (m_weapon.CheckAttack()) {
                        m_timeAccum += elapsed;
                    } else {
                        m_timeAccum = 0f;
                    }
                }

                // m_inFpsModeOnFire records that this module left first-person view, so it
                // restores only a view it changed itself.
                if (m_changeViewModeOnCooldown && m_weapon.Owner.Item.IsMine) {
                    Player player = m_weapon.Owner as Player;
                    if (!m_weapon.BaseWeapon.IsCanAttack() && !m_inFpsModeOnFire) {
                        if (player.Camera3d.FirstPersonMode) {
                            player.SetViewMode(false);
                            m_inFpsModeOnFire = true;
                        }
                    } else if (m_weapon.BaseWeapon.IsCanAttack() && m_inFpsModeOnFire) {
                        player.SetViewMode(true);
                        m_inFpsModeOnFire = false;
                    }
                }
            }

            public override bool IsCanAutoAttack() {
                return m_timeAccum > m_delayTime;
            }

            /// <summary>
            /// Not clamped: after the delay it exceeds 1, so 3 s with the 2 s default gives 1.5.
            /// </summary>
            public override float GetProgress() {
                return m_timeAccum / m_delayTime;
            }

            public override ForeignPlayer GetTarget() {
                return null;
            }

            /// <summary>
            /// Each shot restarts the build-up.
            /// </summary>
            public override void OnShoot() {
                m_timeAccum = 0f;
            }

            public override bool IsInTargeting() {
                return true;
            }

            public override bool IsCanBeginFire() {
                return true;
            }
        }
    }
}
