/*
 * Moves a networked vehicle with a Unity CharacterController, blending local input requests with
 * positions and headings received from the server. The request methods record the desired speed,
 * turn and look direction, and bump revision counters only when a value changes by more than 0.01,
 * so a subclass can tell when to resend. The server setters store a target position, its arrival
 * time and a heading. Each Update then turns the body toward the look direction and, through
 * CalcMotion, builds one frame's displacement from that heading, gravity, jumps, stairs and the
 * gap to the interpolated target. Init must run before Update, since every step reads the view and
 * the controller.
 */
using System;
using UnityEngine;
using LevelObjects;
using MMO.Client.Unity.Items;
using MMO.Common;
using MMO.Common.NetData;

namespace Core {
    public class BaseVehicleMovement : IMovementController {
        /// <summary>
        /// Initial upward speed for a jump; CalcMotion also subtracts this amount per second, so a
        /// jump's upward push lasts about one second.
        /// </summary>
        protected const float JUMP_POWER = 17f;

        protected ItemView m_itemView = null;
        /// <summary>
        /// Normalized forward speed, scaled by the view's MoveSpeed in CalcMotion; both local
        /// requests and server updates write it.
        /// </summary>
        protected float m_requestMove = 0.0f;
        protected float m_requestRotate = 0.0f;
        /// <summary>
        /// Desired look direction as a unit vector; it starts facing +Z.
        /// </summary>
        protected Vector3 m_requestLook = new Vector3(0, 0, 1);
        protected bool m_requestJump = false;

        protected Vector3 m_serverPos = Vector3.zero;
        /// <summary>
        /// Horizontal heading on the XZ plane, set from an angle by SetServerRotateTarget.
        /// </summary>
        protected Vector3 m_serverMoveDir = Vector3.forward;
        /// <summary>
        /// Point advanced along the heading each frame and chased by the body; each server update
        /// resets it to the reported position.
        /// </summary>
        protected Vector3 m_interpolateTargetPos = Vector3.zero;
        protected CharacterController m_characterController;

        /// <summary>
        /// Both counters grow whenever a move/rotate or look request changes; they are only
        /// compared for inequality, so their values carry no meaning of their own.
        /// </summary>
        protected int m_requestRevisionId = 0;
        protected int m_requestLoockRevisionId = 0;
        /// <summary>
        /// Time.time of the last server position; CalcMotion snaps the body to that position when
        /// it is more than one second old.
        /// </summary>
        protected float m_serverPosTime;

        private float m_jumpSpeed = 0f;
        /// <summary>
        /// Seconds in a row that the controller has reported grounded; it feeds the parachute
        /// landing check.
        /// </summary>
        private float m_inGroundTime = 0f;
        /// <summary>
        /// Set by a collider hit on layer 8 during Move and cleared before the next Move, so it
        /// reflects only the last frame's contacts.
        /// </summary>
        protected bool m_stayOnStair = false;
        private Vector3 m_addStairMove = Vector3.zero;

        public ItemView ItemView {
            get {
                return m_itemView;
            }
        }

        public bool IsStayOnStair {
            get {
                return m_stayOnStair;
            }
        }

        /// <summary>
        /// Counts stair contact as grounded even when the controller itself is not.
        /// </summary>
        public bool IsGrounded {
            get {
                return m_characterController.isGrounded || m_stayOnStair;
            }
        }

        public float CurrRotation {
            get;
            set;
        }

        public Vector3 CurrSpeed {
            get;
            private set;
        }

        public bool InParachuteMode {
            get;
            private set;
        }

        public void Init( ItemView itemView, CharacterController controller ) {
            m_itemView = itemView;
            m_characterController = controller;
        }

        public void SetParachuteMode( bool enable ) {
            InParachuteMode = enable;
        }

        /// <summary>
        /// Normalizes the point in place, so only its direction matters; changes under 0.01 in
        /// distance are ignored and do not bump the look revision.
        /// </summary>
        public void RequestLoock( Vector3 vPoint ) {
            vPoint.Normalize();
            if ( Vector3.Distance( m_requestLook, vPoint ) > 0.01f ) {
                m_requestLook = vPoint;
                m_requestLoockRevisionId++;
            }
        }

        /// <summary>
        /// Refuses when there is no controller, or when the body is airborne outside parachute
        /// mode. Otherwise it sets the jump flag for the subclass to send and starts the upward
        /// speed at JUMP_POWER. In parachute mode the flag is still set, but CalcMotion skips the
        /// jump push.
        /// </summary>
        public bool RequestJump() {
            if ( m_characterController == null ) {
                return false;
            }

            if ( !m_characterController.isGrounded && !InParachuteMode ) {
                return false;
            }

            m_requestJump = true;
            m_jumpSpeed = JUMP_POWER;

            return true;
        }

        /// <summary>
        /// Like RequestRotate, this ignores changes of 0.01 or less and otherwise bumps the shared
        /// move revision.
        /// </summary>
        public void RequestMove( float normSpeed ) {
            if ( Math.Abs( m_requestMove - normSpeed ) > 0.01f ) {
                m_requestMove = normSpeed;
                m_requestRevisionId++;
            }
        }

        public void RequestRotate( float normSpeed ) {
            if ( Math.Abs( m_requestRotate - normSpeed ) > 0.01f ) {
                m_requestRotate = normSpeed;
                m_requestRevisionId++;
            }
        }

        /// <summary>
        /// Resets the interpolation target to the reported position and writes the speed directly,
        /// without bumping the revision counter.
        /// </summary>
        public void SetServerMoveTarget( Vector3 serverPos, float serverSpeed ) {
            m_serverPos = serverPos;
            m_serverPosTime = Time.time;
            m_interpolateTargetPos = m_serverPos;
            m_requestMove = serverSpeed;
        }

        /// <summary>
        /// Converts an angle in radians to a horizontal unit heading: 0 gives (0,0,1) and π/2 gives
        /// (1,0,0).
        /// </summary>
        public void SetServerRotateTarget( float rotate ) {
            m_serverMoveDir = new Vector3(
                (float)Math.Sin( rotate ),
                0,
                (float)Math.Cos( rotate )
            );
        }

        #region API
        /// <summary>
        /// Dead items are frozen. Otherwise look, rotate and move run in that order, and CurrSpeed
        /// is read from the controller after Move.
        /// </summary>
        public virtual void Update() {
            if ( ItemView.Item.State == EItemStates.Dead ) {
                return;
            }

            UpdateLook();
            UpdateRotate();
            UpdateMove();

            this.CurrSpeed = m_characterController.velocity;
        }

        /// <summary>
        /// Adds a yaw to every aim bone each call, using the y component of the look vector
        /// directly as an angle in radians; for example, 0.5 turns the bones by about -28.6
        /// degrees.
        /// </summary>
        public virtual void LateUpdate() {
            if ( ItemView == null ) {
                return;
            }

            foreach ( Transform bone in ItemView.View.m_aimBones ) {
                bone.transform.rotation *= Quaternion.Euler( 0, -m_requestLook.y * Mathf.Rad2Deg, 0 );
            }
        }

        /// <summary>
        /// Gap from the body to the interpolated target; CalcMotion closes it at its full length
        /// per second.
        /// </summary>
        protected virtual Vector3 CalcMissVec() {
            return m_interpolateTargetPos - m_itemView.transform.position;
        }

        /// <summary>
        /// Drops the vertical part so the body only yaws. The owner's item turns at once, while
        /// other items ease toward the look by deltaTime*10 per frame.
        /// </summary>
        void UpdateLook() {
            Vector3 viewDir = m_requestLook;
            viewDir.y = 0;
            viewDir.Normalize();

            Quaternion look = Quaternion.LookRotation( viewDir );

            if ( ItemView.Item.IsMine ) {
                m_itemView.transform.rotation = look;
            } else {
                m_itemView.transform.rotation = Quaternion.Lerp( m_itemView.transform.rotation, look, Time.deltaTime * 10f );
            }
        }

        void UpdateRotate() {
        }

        /// <summary>
        /// Layer 8 marks climbable contacts; a hit on any other layer, or one without a collider,
        /// leaves the stair flag unchanged.
        /// </summary>
        public void OnControllerColliderHit( ControllerColliderHit hit ) {
            Collider collider = hit.collider;
            if ( collider == null || collider.gameObject.layer != 8 )
                return;
            m_stayOnStair = true;
        }

        /// <summary>
        /// Returns one frame's displacement for CharacterController.Move.
        /// </summary>
        private Vector3 CalcMotion() {
            Vector3 up = Vector3.zero;
            // Off stairs, gravity (scaled by 0.45 when parachuting) is applied as a fixed
            // per-frame displacement rather than as accumulated velocity. On stairs, the body
            // rises at the move speed and gets an extra 15% push along the heading.
            if ( !m_stayOnStair ) {
                up =
                    ( InParachuteMode ? Physics.gravity * 0.45f : Physics.gravity )
                     * Time.deltaTime;
            }
            else {
                up =
                    new Vector3( 0, 1f, 0 )
                    * Time.deltaTime
                    * m_requestMove
                    * m_itemView.MoveSpeed
                    + 0.15f * m_serverMoveDir
                    * Time.deltaTime
                    * m_requestMove
                    * m_itemView.MoveSpeed;
            }
            // Parachuting doubles the horizontal drift.
            float coeff = 1;
            if ( InParachuteMode ) {
                coeff = 2.0f;
            }

            // Wave
            m_interpolateTargetPos +=
                m_serverMoveDir
                * Time.deltaTime
                * m_requestMove
                * m_itemView.MoveSpeed;

            // The target has just advanced by the planned step, so this gap shows how far the body
            // lags behind it.
            Vector3 vMissVec = CalcMissVec();

            // Planned step along the heading plus the gap times deltaTime; for example, a 2-unit
            // gap at deltaTime 0.02 adds a 0.04-unit correction.
            Vector3 vWave =
                m_serverMoveDir
                * Time.deltaTime
                * m_requestMove
                * m_itemView.MoveSpeed * coeff +
                vMissVec * Time.deltaTime;

            // Jump 
            if ( m_jumpSpeed > 0f && !InParachuteMode ) {
                // While the jump speed is positive outside parachute mode, the upward push is
                // added and the speed decays by JUMP_POWER per second: 17, then 16.66 at deltaTime
                // 0.02, reaching zero after about one second. The early return skips the grounding
                // and staleness checks.
                up +=
                    Vector3.up * m_jumpSpeed * Time.deltaTime;
                m_jumpSpeed -= JUMP_POWER * Time.deltaTime;
                return vWave + up;
            }

            // Counts consecutive grounded time; any airborne frame resets it to zero.
            if ( m_characterController.isGrounded ) {
                m_inGroundTime += Time.deltaTime;
            } else {
                m_inGroundTime = 0f;
            }

            // Parachute mode ends only after more than half a second on the ground below height
            // 30.
            if ( InParachuteMode && m_inGroundTime > 0.5f ) {
                if ( m_itemView.transform.position.y < 30.0f ) {
                    m_itemView.SetParachuteMode( false );
                }
            }

            // When the body is airborne, off stairs and not parachuting, it only falls, with no
            // horizontal motion.
            if ( !m_characterController.isGrounded && !m_stayOnStair && !InParachuteMode )
                return up;

            // A near-zero speed means no horizontal step.
            if ( Mathf.Abs( m_requestMove ) < 0.01f ) {
                return up;
            }

            // If no server position has arrived for over a second, movement stops and the body
            // snaps to the last known position.
            if ( Time.time - m_serverPosTime > 1f ) {
                m_requestMove = 0.0f;
                m_itemView.transform.position = m_serverPos;
                return up;
            }

            return vWave + up;
        }

        /// <summary>
        /// Simulates the owner's item or a visible item; any other item is placed directly at the
        /// server position. The stair flag is cleared after CalcMotion reads it and before Move, so
        /// only contacts from this Move can set it again.
        /// </summary>
        void UpdateMove() {
            if ( ItemView.Item.IsMine || ItemView.View.IsVisible ) {
                Vector3 motion = CalcMotion();
                m_stayOnStair = false;
                m_characterController.Move( motion );
            } else {
                ItemView.transform.position = m_serverPos;
            }
        }
        #endregion
    }
}
