/*
 * Drives the local player's vehicle. Each frame it sends changed requests to the server, then
 * treats its own position as the server position, so the base motion follows input without
 * correction.
 */
using UnityEngine;

namespace Core {
    public class PlayerMovement : BaseVehicleMovement {

        float m_oldRequestTime = 0.0f;
        float m_oldLookRequest = 0.0f;
        /// <summary>
        /// These start at -1 so the first Update sends, since the revision counters start at 0.
        /// </summary>
        int m_oldSendingRevisionId = -1;
        int m_oldSendingLookRevisionId = -1;


        /// <summary>
        /// Refreshing the server time each frame keeps the base one-second staleness snap from
        /// firing for the local player; the heading comes from the rotate request.
        /// </summary>
        public override void Update() {
            UpdateRequests();
            m_serverPos = m_itemView.transform.position;
            m_serverPosTime = Time.time;
            SetServerRotateTarget( m_requestRotate );
            base.Update();
        }

        /// <summary>
        /// Local motion needs no correction toward a target.
        /// </summary>
        protected override Vector3 CalcMissVec() {
            return Vector3.zero;
        }

        void UpdateRequests() {
            // && binds tighter than ||, so a move is sent when the revision changed, every second
            // while moving forward above 0.1, or every 0.1 seconds while airborne.
            if ( m_requestRevisionId != m_oldSendingRevisionId
                || Time.time - m_oldRequestTime > 1.0f
                && m_requestMove > 0.1f
                || !IsGrounded && Time.time - m_oldRequestTime > 0.1f ) {
                ItemView.Item.RequestMove( m_requestMove, m_requestRotate, m_itemView.transform.position );
                m_oldSendingRevisionId = m_requestRevisionId;
                m_oldRequestTime = Time.time;
            }
            // Look changes are sent at most once per 0.2 seconds; a change made sooner waits for a
            // later frame.
            if ( m_requestLoockRevisionId != m_oldSendingLookRevisionId
                && Time.time - m_oldLookRequest > 0.2f ) {
                ItemView.Item.RequestLookToPoint( m_requestLook );
                m_oldSendingLookRevisionId = m_requestLoockRevisionId;
                m_oldLookRequest = Time.time;
            }

            // A jump is sent once and the flag is cleared.
            if ( m_requestJump ) {
                ItemView.Item.RequestJump();
                m_requestJump = false;
            }
        }
    }
}
