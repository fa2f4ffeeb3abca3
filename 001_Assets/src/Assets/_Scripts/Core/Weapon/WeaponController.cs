/*
 * Drives one weapon on the client. It turns the BaseWeapon's Idle, Fire and Reload state changes
 * into local firing, and spawns and tears down the muzzle or beam effects. While firing it issues
 * an attack every frame. Init must run before anything else: it subscribes to state changes,
 * derives the range, builds the visual and, only for the local owner's weapon, creates the
 * targeting module. For the local owner, BeginFire and EndFire report the new state to the server;
 * for remote copies, incoming state changes call BeginFire and EndFire(true). After shoot_delay
 * has passed, Update sends hitscan weapons to UpdateRayWeapon and all others to
 * UpdateBulletWeapon.
 */
using Core.Utils.Audio;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Weapon;
using MMO.Client.Unity;
using MMO.Common.Operations;
using MMO.Common;
using MMO.DbProxy.StaticData;
using Reseption;
using LevelObjects;
using MMO.Client.Unity.Items;
using System;
using UnityEngine;

namespace Core.Weapon
{

    public class WeaponController : MonoBehaviour
    {
        /// <summary>
        /// Shared by all controllers: Init takes the current value and then increments it, so
        /// instances get 0, 1, 2 and so on in the order they are initialized.
        /// </summary>
        private static int s_nextInstanceId = 0;

        public WeaponViewEffect m_fireEffect;
        public WeaponViewEffect m_endFireEffect;
        public ParticleSystem m_shootDelayEffectPref;
        public EWeaponShootType m_shootType;
        public WeaponView m_viewPref;
        public Sprite m_icon;
        public TargeringModule m_targetingPref;
        public bool m_activeOnlyInSuccessHit;
        public int m_animationItemId;

        public AudioSource m_equippedSoundSource;
        public AudioEvent m_equippedSound;

        private BaseWeapon m_baseWeapon;
        private float m_traceDist;
        private bool m_inFire;
        /// <summary>
        /// Set through SetRayTargetPoint. TraiceBullet aims from the spawn point toward this point,
        /// so until it is set, shots aim at the world origin.
        /// </summary>
        private Vector3 m_rayTraceEndPoint = Vector3.zero;
        private Transform m_bulletSpawnPoint;
        private WeaponView m_weaponView;

        private WeaponViewEffect m_fireEffects;
        private TargeringModule m_targeting;
        /// <summary>
        /// Time of the last projectile muzzle effect in OnCastBullet, used to allow at most one
        /// such effect every 0.1 seconds.
        /// </summary>
        private float m_shootEffectSpawnTime;
        private ParticleSystem m_shootDelayEffect;
        /// <summary>
        /// Assigned only in Equipped. Before that it is 0, and a Unity raycast with mask 0 hits
        /// nothing.
        /// </summary>
        private int m_rayLayerMask;
        /// <summary>
        /// Successful shots since BeginFire. EndFire checks it for zero on remote copies.
        /// </summary>
        private int m_shootCount;

        public TargeringModule TargeringModule { get { return m_targeting; } }

        public int InstanceId
        {
            get;
            private set;
        }

        public bool IsEquipped { get; private set; }

        public int AnimationItemId { get { return m_animationItemId; } }

        public float Range { get { return m_traceDist; } }

        public WeaponView View { get { return m_weaponView; } }

        public Transform BulletSpawnPoint
        {
            // Reading this property has a side effect: when targeting supplies a spawn position,
            // the shared transform is moved there before it is returned.
            get
            {
                if (m_targeting != null)
                {
                    Vector3? point = m_targeting.GetBulletSpawnPoint();
                    if (point.HasValue)
                        m_bulletSpawnPoint.position = point.Value;
                }

                return m_bulletSpawnPoint;
            }
        }

        public bool IsInFire { get { return m_inFire; } }

        public WeaponSlot Slot { get; private set; }

        public int Id { get { return m_baseWeapon.Id; } }
        /// <summary>
        /// Both casts go through WeaponRecord and BaseWeapon, so they throw a
        /// NullReferenceException if read before Init.
        /// </summary>
        public EWeaponSlotType SlotType { get { return (EWeaponSlotType)WeaponRecord.weapon_slot_type_id.Value; } }
        public EWeaponType WeaponType { get { return (EWeaponType)WeaponRecord.weapon_type_id.Value; } }

        public bool IsEnable { get; set; }

        public BaseWeapon BaseWeapon { get { return m_baseWeapon; } }

        public StaticData.weapon WeaponRecord { get { return BaseWeapon.Record; } }

        public float BeginFireTime { get; private set; }

        public ItemView Owner { get; private set; }

        public bool IsInReload
        {
            get { return BaseWeapon.State == EWeaponState.Reload; }
        }

        public void Init(BaseWeapon baseWeapon, WeaponSlot slot, ItemView owner)
        {
            InstanceId = s_nextInstanceId;
            Owner = owner;
            s_nextInstanceId++;
            IsEnable = true;
            m_baseWeapon = baseWeapon;
            m_baseWeapon.onChangeState += BaseWeapon_OnChangeState;
            // Range is how far a bullet travels in its lifetime; for example, speed 50 and
            // life_time 2 give 100 units. UpdateRayWeapon recomputes the same product for the beam
            // length.
            m_traceDist = baseWeapon.RecordBullet.speed.Value * baseWeapon.RecordBullet.life_time.Value;
            Slot = slot;
            // InitVisual reads Slot and Owner, so both must be assigned before this call.
            InitVisual();
            // Only the local owner's weapon gets a targeting module; remote copies keep
            // m_targeting null.
            if (baseWeapon.Owner.IsMine)
            {
                if (m_targetingPref != null)
                {
                    m_targeting = Instantiate(m_targetingPref, transform, false);
                }
                if (m_targeting != null)
                {
                    m_targeting.Init(this);
                }
            }
        }

        public bool IsCanFire()
        {
            // Without targeting there is no extra condition, so firing is always allowed here.
            if (m_targeting == null)
                return true;

            return m_targeting.IsCanBeginFire();
        }

        public void Attack()
        {
            if (!IsEnable) return;

            if (WeaponType == EWeaponType.SANIPACK) return;

            if (IsCanFire())
            {
                BeginFire();
            }
        }

        public void OneShoot()
        {
            if (!IsEnable) return;

            // Sends one consume request for every inventory entry that matches this weapon, has a
            // positive count and holds at least the current magazine count. With a shoot_delay the
            // shot then goes through BeginFire and Update; with no delay a projectile is fired at
            // once, which UpdateBulletWeapon does only for the local owner.
            if (IsCanFire() && BaseWeapon.IsCanAttack())
            {
                var rc = RcClient.Instance.Rc;
                foreach (var item in rc.Items)
                {
                    if (item.weapon_id.Value == BaseWeapon.Id &&
                        item.count.Value > 0 &&
                        BaseWeapon.CurrBulletsCount <= item.count.Value)
                    {
                        MMO.Client.Unity.Operations.Cl2Rc_ConsumeWeapon.SendRequest(rc, item.weapon_id.Value);
                    }
                }
                float shootDelay = WeaponRecord.shoot_delay.Value;

                if (shootDelay > 0f)
                {
                    BeginFire();
                }
                else UpdateBulletWeapon();
            }
        }

        public void OnDeath()
        {
            if (IsInFire)
                EndFire();
        }

        public void BeginFire()
        {
            if (!IsEnable) return;

            // Stops a repeat call from resetting BeginFireTime and the shot count while already
            // firing.
            if (m_inFire)
                return;

            if (BaseWeapon.State == EWeaponState.Reload) return;


            if (WeaponType == EWeaponType.SANIPACK) return;


            m_inFire = true;
            BeginFireTime = Time.time;
            m_shootCount = 0;
            float shootDelay = WeaponRecord.shoot_delay.Value;
            // Effects start immediately only when there is no charge delay and they are not gated
            // by hits; otherwise Update creates them once the delay has passed.
            if (shootDelay <= 0f && !m_activeOnlyInSuccessHit)
                CreateFireEffects();

            if (m_baseWeapon.Owner.IsMine)
            {
                MMO.Client.Unity.Operations.Cl2Sv_ChangeWeaponState.SendRequest(Game.Instance.NetGame, m_baseWeapon.Id, (byte)Slot.Type, EWeaponState.Fire);
            }
        }

        public void EndFire(bool bFromSv = false)
        {
            if (!IsEnable) return;

            if (!m_inFire)
                return;
 
            // A remote copy that has not shot yet gets one Update pass, so a burst that ends
            // quickly can still produce a shot.
            if (!m_baseWeapon.Owner.IsMine && m_shootCount == 0)
            {
                Update();
            }

            float shootDelay = WeaponRecord.shoot_delay.Value;
            if (!bFromSv)
            {
                // Local calls made during the charge are ignored. For example, with shoot_delay
                // 0.5 a call at 0.3 seconds gives 0.3 - 0.5 = -0.2, so firing continues.
                // Server-driven calls skip this check.
                if (Time.time - BeginFireTime - shootDelay < -0.01)
                    return;
            }
            
            m_inFire = false;
            if(m_shootDelayEffect != null)
            {
                // Emission stops and the object is destroyed two seconds later, so particles
                // already emitted can finish.
                m_shootDelayEffect.emissionRate = 0;
                Destroy(m_shootDelayEffect.gameObject, 2f);    // Delete effect slowly
                m_shootDelayEffect = null;

            }
            if (m_shootType == EWeaponShootType.HITSCAN)
            {
                // For a hitscan tap that never got its effects, they are created here so
                // DestroyFireEffects can play their ending.
                if (m_fireEffects == null && !m_activeOnlyInSuccessHit)
                    CreateFireEffects();

                DestroyFireEffects();

                if (m_weaponView != null)
                {
                    m_weaponView.EndFire();
                }
            }

            if (m_baseWeapon.Owner.IsMine)
            {
                MMO.Client.Unity.Operations.Cl2Sv_ChangeWeaponState.SendRequest(Game.Instance.NetGame, m_baseWeapon.Id, (byte)Slot.Type, EWeaponState.Idle);
            }
        }

        public void SetRayTargetPoint(Vector3 rayPoint)
        {
            m_rayTraceEndPoint = rayPoint;
        }

        public void OnCastBullet()
        {
            // Only projectile weapons react to a cast bullet; the spawned effect is destroyed
            // after 4.5 seconds.
            if (m_shootType != EWeaponShootType.HITSCAN)
            {
                if (Time.time - m_shootEffectSpawnTime < 0.1f)
                    return;

                m_shootEffectSpawnTime = Time.time;

                if (m_fireEffect != null)
                {
                    m_fireEffects = Instantiate(m_fireEffect, BulletSpawnPoint);
                    m_fireEffects.transform.localPosition = Vector3.zero;
                    m_fireEffects.transform.localRotation = Quaternion.identity;

                    Destroy(m_fireEffects.gameObject,4.5f);
                }
                if (m_weaponView != null)
                {
                    m_weaponView.PlayFireAnimation();
                }
            }
        }

        private void OnDestroy()
        {
            if (m_baseWeapon != null)
            {
                m_baseWeapon.onChangeState -= BaseWeapon_OnChangeState;
            }
            // The view is parented to the slot or to a joint rather than to this object, so it has
            // to be destroyed explicitly.
            if (m_weaponView != null)
                Destroy(m_weaponView.gameObject);
        }

        private void Update()
        {
            // Targeting updates every frame, even when not firing. EndFire can also call this
            // method directly.
            if (m_targeting != null)
                m_targeting.OnUpdate();

            if (!m_inFire) return;
            if (BaseWeapon.State == EWeaponState.Reload) return;
            
            float shootDelay = WeaponRecord.shoot_delay.Value;
            
            if (!m_baseWeapon.Owner.IsMine)
                shootDelay -= 0.1f;

            if (shootDelay > 0 && Time.time - BeginFireTime < shootDelay)
            {
                // During the charge, the delay effect is spawned once and kept until EndFire
                // removes it.
                if (m_shootDelayEffect == null && m_shootDelayEffectPref != null)
                {
                    m_shootDelayEffect = Instantiate(m_shootDelayEffectPref, BulletSpawnPoint);
                    m_shootDelayEffect.transform.localPosition = Vector3.zero;
                    m_shootDelayEffect.transform.localRotation = Quaternion.identity;
                }
                return;
            }

            if (m_activeOnlyInSuccessHit)
            {
                RaycastHit hitInfo;
                Ray ray = new Ray(BulletSpawnPoint.position, BulletSpawnPoint.forward);
                // In hit-only mode a straight raycast that misses ends the effects with their
                // ending sequence and skips shooting for this frame.
                if (!Physics.Raycast(ray, out hitInfo, m_traceDist, m_rayLayerMask))
                {
                    DestroyFireEffects(true);
                    return;
                }
            }

            if (m_fireEffects == null)
                CreateFireEffects();

            if (m_shootType == EWeaponShootType.HITSCAN)
                UpdateRayWeapon();
            else UpdateBulletWeapon();
        }

        private void CreateFireEffects()
        {
            if (m_shootType == EWeaponShootType.HITSCAN && m_fireEffect != null)
            {
                // No effects are shown when both the magazine and the storage are empty.
                if (BaseWeapon.CurrBulletsCount == 0 && BaseWeapon.StorageBulletsCount == 0)
                    return;
                m_fireEffects = Instantiate(m_fireEffect, BulletSpawnPoint);
                m_fireEffects.transform.localPosition = Vector3.zero;
                m_fireEffects.transform.localRotation = Quaternion.identity;
                // Effects that are not in local space are detached so they stay in world space.
                if (!m_fireEffects.m_localSpace)
                {
                    m_fireEffects.transform.parent = null;
                }
                if (BulletSpawnPoint.lossyScale.z < 0)
                {
                    BulletSpawnPoint.transform.localScale = new Vector3(1, 1, -1);
                }
                m_fireEffects.BeginFire();
                if (m_weaponView != null)
                    m_weaponView.BeginFire();

            }
        }

        private void DestroyFireEffects(bool bWait = false)
        {
            if (m_fireEffects != null)
            {
                float destroyTime = 0f;
                // The effect's EndFire runs only when it is firing or a wait is requested, and its
                // returned delay sets when the object is destroyed. Otherwise the object is
                // destroyed immediately.
                if (m_fireEffects.InFire || bWait)
                    destroyTime = m_fireEffects.EndFire();

                Destroy(m_fireEffects.gameObject, destroyTime);
                m_fireEffects = null;
            }
        }

        private void UpdateBulletWeapon()
        {
            if (m_baseWeapon == null) return;
            if (BulletSpawnPoint == null) return;
            // Only the local owner fires projectiles. The direction is flipped when the spawn
            // point is mirrored. A target id of -1 means no target, and the chunk id is always 0.
            if (m_baseWeapon.Owner.IsMine)
            {
                Vector3 dir = BulletSpawnPoint.forward;
                if (BulletSpawnPoint.lossyScale.z < 0)
                    dir = -dir;

                if (m_targeting == null)
                {
                    m_baseWeapon.TryAttack(BulletSpawnPoint.position, dir, (int)Slot.m_type, true, -1, 0);
                }
                else
                {
                    // When targeting requires a target and none is selected, nothing is fired.
                    if (m_targeting.UseTarget && m_targeting.GetTarget() != null)
                    {
                        m_baseWeapon.TryAttack(BulletSpawnPoint.position, dir, (int)Slot.m_type, true, m_targeting.GetTarget().Item.Id, 0);
                    }
                    else if (!m_targeting.UseTarget && m_targeting != null)
                    {
                        m_baseWeapon.TryAttack(BulletSpawnPoint.position, dir, (int)Slot.m_type, true, -1, 0);
                    }
                }                
                
            }
        }

        public bool CheckAttack()
        {
            // A dry trace with no effects and no scatter. It succeeds only when it returns the id
            // of a living enemy.
            int chunkId = 0;
            Vector3 hitPoint = Vector3.zero;
            int hitTarget = TraiceBullet(BulletSpawnPoint, out chunkId, out hitPoint, false, false);
            return hitTarget >= 0;
        }

        private void UpdateRayWeapon()
        {
            Vector3 dir = BulletSpawnPoint.forward;
            if (BulletSpawnPoint.lossyScale.z < 0)
                dir = -dir;
            
            // The beam stops at the first hit, or else extends to the full range.
            if (m_fireEffects != null)
            {
                RaycastHit hitInfo;
                Ray ray = new Ray(BulletSpawnPoint.position, dir);
                if(Physics.Raycast(ray, out hitInfo, m_traceDist, m_rayLayerMask))
                {
                    m_fireEffects.MaxDist = hitInfo.distance;
                }
                else
                {
                    m_fireEffects.MaxDist = BaseWeapon.RecordBullet.life_time.Value * BaseWeapon.RecordBullet.speed.Value;
                }
            }

            // A remote copy passes a zero direction and no target. A successful attempt only plays
            // the shot effect and counts the shot.
            if (!m_baseWeapon.Owner.IsMine)
            {
                if (m_baseWeapon.IsCanAttack())
                {
                    if (m_baseWeapon.TryAttack(BulletSpawnPoint.position, Vector3.zero, (int)Slot.m_type, false, -1, 0))
                    {
                        if (m_fireEffects != null)
                        {
                            m_fireEffects.OnShoot();
                        }

                        m_shootCount++;
                    }
                }

                return;
            }

            if (m_baseWeapon.IsCanAttack())
            {
                int chunkId = 0;
                Vector3 hitPoint = Vector3.zero;
                // The local owner traces with scatter and sends the resulting hit point, target id
                // and chunk id with the attack.
                int hitTarget = TraiceBullet(BulletSpawnPoint, out chunkId, out hitPoint);

                if (m_baseWeapon.TryAttack(BulletSpawnPoint.position, hitPoint, (int)Slot.m_type, true, hitTarget, chunkId))
                {
                    if (m_fireEffects != null)
                    {
                        m_fireEffects.transform.forward = (hitPoint - BulletSpawnPoint.position).normalized;
                        m_fireEffects.OnShoot();

                        m_shootCount++;
                    }
                    if (m_targeting != null)
                    {
                        m_targeting.OnShoot();
                    }
                }
            }
        }
        
        public float GetCurrScatter()
        {
            // Standing still, which here means a speed below 0.1, scatter grows linearly from 0 to
            // the full value over the first two seconds of firing. For example, scatter 4 after 1
            // second gives 2. When not firing it is 0. When moving, scatter_in_move is used, and a
            // speed of exactly 0.1 gives 0.
            var speed = Owner.MovementCtrl.CurrSpeed.magnitude;
            float scatter = WeaponRecord.scatter.Value;
            float scatterMove = WeaponRecord.scatter_in_move.Value;

            if (scatter > 0f && speed < 0.1f)
            {
                float fireTime = Time.time - BeginFireTime;
                if(!IsInFire)
                    fireTime = 0f;

                if(fireTime < 2)
                    scatter = Mathf.Lerp(0f, scatter, fireTime / 2);
                return scatter;
            }

            if (scatterMove > 0f && speed > 0.1f)
            {
                return scatterMove;
            }

            return 0f;
        }

        public Vector3 AddScatter(Vector3 dir)
        {
            Vector3 rdir = dir;
            // Half of the current scatter angle in radians is applied as a random offset of up to
            // that size on each axis, then the result is normalized. For example, 4 degrees gives
            // offsets of up to about 0.035.
            float scatter = (GetCurrScatter() * 0.5f) * Mathf.Deg2Rad;
            rdir = new Vector3(dir.x + scatter * (UnityEngine.Random.value - 0.5f) * 2f, dir.y + scatter * (UnityEngine.Random.value - 0.5f) * 2f, dir.z + scatter * (UnityEngine.Random.value - 0.5f) * 2f);
            rdir.Normalize();

            return rdir;
        }

        /// <summary>
        /// Returns the id of a living enemy that was hit, or -1. It also returns the hit point,
        /// which is full range when nothing is hit, and a chunk id of 0, 1 or 2 set by layers 18
        /// and 19.
        /// </summary>
        private int TraiceBullet(Transform from, out int chunkId, out Vector3 hitPoint, bool createEffects = true, bool applyScatter = true)
        {
            chunkId = 0;
            Vector3 dir = from.forward;
            if (from.lossyScale.z < 0)
                dir = -dir;

            RaycastHit hitInfo;
            Vector3 resultDir = (m_rayTraceEndPoint - from.position).normalized;

            if (applyScatter)
                resultDir = AddScatter(resultDir);
            hitPoint = from.position + resultDir * m_traceDist; ;

            
            // A 1-unit probe starts one unit behind the spawn point. Anything it hits blocks the
            // shot before the main trace runs.
            Ray ray = new Ray(from.position - from.forward, resultDir);
            if (Physics.Raycast(ray, out hitInfo, 1.0f, m_rayLayerMask))
            {
                return -1;
            }

            ray = new Ray(from.position, resultDir);

            if (Physics.Raycast(ray, out hitInfo, m_traceDist, m_rayLayerMask))
            {
                hitPoint = hitInfo.point;
                // Hits on these layers count as surfaces: they get a ground effect and return no
                // target.
                if (hitInfo.collider.gameObject.layer == LayerMask.NameToLayer("Default") ||
                    hitInfo.collider.gameObject.layer == 31 ||
                    hitInfo.collider.gameObject.layer == 8)
                {
                    if (createEffects && m_fireEffect != null)
                    {
                        m_fireEffect.CreareGroundEffect(hitInfo, resultDir);
                    }

                    return -1;
                }

                if (hitInfo.collider.gameObject.layer == 18)
                    chunkId = 1;

                if (hitInfo.collider.gameObject.layer == 19)
                    chunkId = 2;

                if (createEffects && m_fireEffect != null)
                {
                    m_fireEffect.CreareHitEffect(chunkId, hitInfo, resultDir);
                }

                Rigidbody rb = hitInfo.collider.attachedRigidbody;
                // Only a rigidbody carrying an ItemView can be a target. Teammates, and items that
                // are not Alive, return -1.
                if (rb != null)
                {
                    ItemView view = rb.transform.GetComponent<ItemView>();
                    if (view)
                    {
                        if (view.Item.Team == Owner.Item.Team) return -1;

                        if (view.Item.State == EItemStates.Alive)
                        {
                            return view.Item.Id;
                        }
                    }
                }
            }

            return -1;
        }

        public void Equipped(Transform joint, int rayLayerMask)
        {
            // Stores the raycast mask used by every trace and mounts a visible view on the given
            // joint.
            IsEquipped = true;
            m_rayLayerMask = rayLayerMask;
            if (Slot.m_visual && m_weaponView != null)
            {
                m_weaponView.transform.parent = joint;
                m_weaponView.transform.localPosition = Vector3.zero;
                m_weaponView.transform.localRotation = Quaternion.identity;
            }            
        }
        
        public void UnEquipped()
        {
            IsEquipped = false;
            // The view goes back to the slot. EndFire is called without the server flag, so it is
            // ignored while the charge delay is still running.
            if (Slot.m_visual && m_weaponView != null)
            {
                m_weaponView.transform.parent = Slot.transform;
                m_weaponView.transform.localPosition = Vector3.zero;
                m_weaponView.transform.localRotation = Quaternion.identity;
            }

            EndFire();
        }

        public void PlayPickupEffect()
        {
            if(m_equippedSoundSource != null && m_equippedSound != null)
            {
                m_equippedSound.Play(m_equippedSoundSource);
            }
        }

        protected void InitVisual()
        {
            // A view is created only for a visual slot whose type the owner does not override.
            // Otherwise the spawn point is this object's own transform and View stays null.
            if (Slot.m_visual && !Owner.View.IsOwerrideVisual(Slot.m_type))
            {
                WeaponView weaponView = Instantiate(m_viewPref, Slot.transform);
                weaponView.transform.localPosition = Vector3.zero;
                weaponView.transform.localRotation = Quaternion.identity;

                weaponView.Init(false);
                m_bulletSpawnPoint = weaponView.m_bulletSpawnPoint;
                m_weaponView = weaponView;
            }
            else
            {
                m_bulletSpawnPoint = transform;
            }
        }

        protected void BaseWeapon_OnChangeState(EWeaponState oldState)
        {
            // Remote copies start firing on Idle to Fire, because the local owner has already
            // called BeginFire itself. Leaving Fire for Idle, or entering Reload, ends firing with
            // the server flag so the delay check is skipped.
            if (oldState == EWeaponState.Idle && m_baseWeapon.State == EWeaponState.Fire)
            {
                if (!BaseWeapon.Owner.IsMine)
                {
                    BeginFire();
                }
            }

            if (oldState == EWeaponState.Fire && m_baseWeapon.State == EWeaponState.Idle)
            {
                EndFire(true);
            }

            if (m_baseWeapon.State == EWeaponState.Reload)
            {
                EndFire(true);
            }
        }
    }
}
