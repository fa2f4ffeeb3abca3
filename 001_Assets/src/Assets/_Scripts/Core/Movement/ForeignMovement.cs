/*
 * Applies server movement messages to another player's vehicle, reusing the base interpolation and
 * snapping the body when it drifts too far from the reported position.
 */
using UnityEngine;
using LevelObjects;
using MMO.Common;
using MMO.Common.NetData;

namespace Core {
    public class ForeignMovement : BaseVehicleMovement {

        /// <summary>
        /// Replays a remote jump locally; RequestJump ignores it if the item is airborne and not
        /// parachuting.
        /// </summary>
        public void OnItemJump() {
            RequestJump();
        }

        /// <summary>
        /// Messages for items that are not alive are dropped.
        /// </summary>
        public void OnItemMoved( ItemMoved moved ) {
            if ( ItemView.Item.State != EItemStates.Alive ) {
                return;
            }

            // The packed signed-byte speed is written by SetServerMoveTarget and then also passed
            // through RequestMove.
            SetServerMoveTarget(
                new Vector3( moved.m_position.x, moved.m_position.y, moved.m_position.z ),
                MMO.Common.Mathv.Flt.UnPackSByte( moved.m_requestVel )
            );

            SetServerRotateTarget( moved.m_rotation );
            RequestMove( MMO.Common.Mathv.Flt.UnPackSByte( moved.m_requestVel ) );

            // Drift limits before snapping are 4 total and 3 vertical on the ground, 10 and 8 when
            // airborne or on stairs, and 20 and 10 when parachuting; vertical snapping happens
            // only when grounded.
            float maxOffsetMove = 4.0f;
            float maxOffsetY = 3.0f;
            if ( InParachuteMode ) {
                maxOffsetMove = 20.0f;
                maxOffsetY = 10.0f;
            } else if ( !IsGrounded || IsStayOnStair ) {
                maxOffsetMove = 10.0f;
                maxOffsetY = 8.0f;
            }

            if ( m_itemView == null ) {
                return;
            }
            if ( Vector3.Distance( m_itemView.transform.position, m_serverPos ) > maxOffsetMove ) {
                m_itemView.transform.position = m_serverPos;
            } else if ( Mathf.Abs( m_itemView.transform.position.y - m_serverPos.y ) > maxOffsetY
                        && IsGrounded ) {
                m_itemView.transform.position = m_serverPos;
            }
        }
    }
}
