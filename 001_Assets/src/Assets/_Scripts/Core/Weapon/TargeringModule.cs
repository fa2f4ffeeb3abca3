/*
 * Base behaviour for weapon targeting components, attached as MonoBehaviours and driven by a
 * WeaponController. Init stores the weapon, which the subclasses read in OnUpdate and their other
 * overrides, so Init must be called first. The defaults describe a module that uses a target but
 * is never in targeting, never allows auto attack or beginning fire, reports no progress and gives
 * no spawn point.
 */
using UnityEngine;
using LevelObjects;

namespace Core {
    namespace Weapon {
        public class TargeringModule : MonoBehaviour {

            public virtual bool UseTarget {
                get {
                    return true;
                }
            }

            protected WeaponController m_weapon;
            public virtual void Init(WeaponController weapon) {
                m_weapon = weapon;
            }

            public virtual bool IsCanAutoAttack() {
                return false;
            }

            public virtual void OnUpdate() {
            }

            public virtual void OnShoot() {
            }

            public virtual float GetProgress() {
                return 0.0f;
            }

            public virtual ForeignPlayer GetTarget() {
                return null;
            }

            public virtual bool IsInTargeting() {
                return false;
            }

            public virtual bool IsCanBeginFire() {
                return false;
            }

            /// <summary>
            /// null means the module supplies no spawn point of its own.
            /// </summary>
            public virtual Vector3? GetBulletSpawnPoint() {
                return null;
            }
        }
    }
}
