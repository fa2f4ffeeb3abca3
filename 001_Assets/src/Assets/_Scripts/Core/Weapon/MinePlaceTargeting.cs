/*
 * A targeting module that never aims: UseTarget is false, it returns no target, and it always
 * reports full progress and readiness for auto attack and for beginning fire.
 */
using UnityEngine;
using LevelObjects;

namespace Core {
    namespace Weapon {
        public class MinePlaceTargeting : TargeringModule {

            public override bool UseTarget {
                get {
                    return false;
                }
            }

            public override void Init(WeaponController weapon) {
                base.Init(weapon);
            }

            /// <summary>
            /// Bullets start at the owner's own position.
            /// </summary>
            public override Vector3? GetBulletSpawnPoint() {
                return m_weapon.Owner.transform.position;
            }

            public override void OnUpdate() {
            }

            public override bool IsCanAutoAttack() {
                return true;
            }

            public override float GetProgress() {
                return 1f;
            }

            public override ForeignPlayer GetTarget() {
                return null;
            }

            public override void OnShoot() {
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
