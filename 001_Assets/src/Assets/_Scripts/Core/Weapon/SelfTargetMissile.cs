/*
 * Tracks a lock-on target for a missile weapon as a three-state machine: FIND with no target,
 * TARGETING while the lock timer runs, and TARGET_LOCKED once it completes. OnUpdate rescans at
 * most every 0.1 seconds through FindTarget, and SetTarget restarts the timer and updates the
 * target's label whenever the candidate changes. Auto attack and GetTarget work only in the locked
 * state, and OnShoot drops the lock.
 */
using UnityEngine;
using LevelObjects;

namespace Core {
    namespace Weapon {
        public class SelfTargetMissile : TargeringModule {

            /// <summary>
            /// Seconds of uninterrupted targeting needed to lock; it is also the divisor in
            /// GetProgress.
            /// </summary>
            public float m_targetingTime;
            /// <summary>
            /// Maximum range and the search cone's half-angle in degrees, measured from the owner's
            /// forward direction.
            /// </summary>
            public float m_distance;
            public float m_angle;
            public LayerMask m_layerMask;

            private ForeignPlayer m_target = null;
            private State m_state;
            private float m_startTargetingTime;
            float m_oldFindTargetTime = 0.0f;
            public enum State
            {
                FIND,
                TARGETING,
                TARGET_LOCKED
            }

            // Our robot's missile looks for the nearest enemy in front of it within its distance and angle,
            // and locks on it after its targeting time; its label shows the progress
            public override void OnUpdate() {
                // Only an equipped weapon on the local player's own item targets; otherwise any
                // target and its label are cleared.
                if (!m_weapon.IsEquipped || !m_weapon.Owner.Item.IsMine) {
                    SetTarget(null);
                    return;
                }

                if (Time.time - m_oldFindTargetTime > 0.1f) {
                    m_oldFindTargetTime = Time.time;
                    SetTarget(FindTarget());
                }

                // Promotes the state to locked once the timer completes; the label gets the
                // current progress each frame.
                if (m_state == State.TARGETING && GetProgress() >= 1f)
                    m_state = State.TARGET_LOCKED;
                if (m_target != null)
                    m_target.Lable.SetTargetingProgress(GetProgress());
            }

            /// <summary>
            /// Skips teammates, dead players and anyone outside the range or cone. The current
            /// target is returned as soon as it still qualifies, which keeps its timer running;
            /// otherwise the nearest qualifier wins.
            /// </summary>
            ForeignPlayer FindTarget() {
                ForeignPlayer target = null;
                Transform owner = m_weapon.Owner.transform;
                foreach (ForeignPlayer pl in FindObjectsOfType<ForeignPlayer>()) {
                    Vector3 dir = pl.transform.position - owner.position;
                    if (pl.Item.Team == m_weapon.Owner.Item.Team || pl.Item.State == MMO.Common.EItemStates.Dead
                        || dir.magnitude > m_distance || Vector3.Angle(owner.forward, dir) > m_angle)
                        continue;
                    if (pl == m_target)
                        return pl;
                    if (target == null || dir.magnitude < Vector3.Distance(target.transform.position, owner.position))
                        target = pl;
                }
                return target;
            }

            /// <summary>
            /// Setting the same target does nothing, so a repeated scan does not restart the timer.
            /// A new target or null stops the old label, resets the start time and picks TARGETING
            /// or FIND.
            /// </summary>
            void SetTarget(ForeignPlayer target) {
                if (target == m_target)
                    return;
                if (m_target != null && m_target.Lable != null)
                    m_target.Lable.StopTargeting();
                m_target = target;
                m_state = target != null ? State.TARGETING : State.FIND;
                m_startTargetingTime = Time.time;
                if (m_target != null)
                    m_target.Lable.StartTargeting();
            }

            public override bool IsCanAutoAttack() {
                return m_state == State.TARGET_LOCKED;
            }

            /// <summary>
            /// Fraction of the targeting time elapsed, capped at 1; for example, 1 second into a
            /// 2-second lock gives 0.5.
            /// </summary>
            public override float GetProgress() {
                return m_state == State.FIND ? 0f : Mathf.Min((Time.time - m_startTargetingTime) / m_targetingTime, 1f);
            }

            public override ForeignPlayer GetTarget() {
                return m_state == State.TARGET_LOCKED ? m_target : null;
            }

            /// <summary>
            /// Clearing the target after a shot forces a fresh lock.
            /// </summary>
            public override void OnShoot() {
                SetTarget(null);
            }

            public override bool IsInTargeting() {
                return m_state != State.FIND;
            }

            public override bool IsCanBeginFire() {
                return true;
            }
        }
    }
}
