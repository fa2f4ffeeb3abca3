/*
 * Models one weapon on the client: its static record, the rounds in the magazine and in reserve,
 * and cooldown and reload timing. The constructor loads the weapon and bullet records and applies
 * slot upgrades to them. TryAttack checks the timers and ammo, sends the attack to the server and
 * starts the cooldown. The server's reply then overwrites both ammo counts. Reloading is driven
 * from outside through ChangeState, and onChangeState receives the previous state.
 */
using System;
using UnityEngine;
using MMO.Client.Unity.Items;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Weapon
{
    public class BaseWeapon
    {
        StaticData.weapon m_record;
        StaticData.bullet m_recordBullet;
        /// <summary>
        /// Starting at -100 lets the first attack pass the cooldown test right away for any
        /// Cooldown up to 100 s.
        /// </summary>
        float m_fOldAttackTime = -100;

        float m_fStartReloadTime;
        int m_iCurrBulletsCount;
        int m_storageBulletsCount;
        public Action onAttackSuccess;
        public Action<EWeaponState> onChangeState;
        
        public int MaxBulletsCount
        {
            get { return m_record.bullets_count.Value; }
        }

        public int CurrBulletsCount
        {
            get { return m_iCurrBulletsCount; }
        }

        public int StorageBulletsCount
        {
            get { return m_storageBulletsCount; }
        }

        public float Cooldown
        {
            get { return m_record.cooldown.Value; }
        }

        /// <summary>
        /// Scales the record's reload time by the owner's AttackSpeed per 1000. For example,
        /// reload_time 2 with AttackSpeed 500 gives 1 s, and with 1000 gives 2 s.
        /// </summary>
        public float ReloadTime
        {
            get { return m_record.reload_time.Value*(Owner.AttackSpeed/1000f); }
        }

        public int Id
        {
            get { return m_record.id.Value; }
        }

        public int BulletId
        {
            get { return m_record.bullet_id.Value; }
        }

        /// <summary>
        /// Fraction of the cooldown that has passed since the last attack. It is not clamped, so it
        /// keeps rising past 1. ReloadProgress works the same way from the reload start.
        /// </summary>
        public float CooldownProgress
        {
            get { return (Time.time - m_fOldAttackTime)/Cooldown; }
        }

        public float ReloadProgress
        {
            get { return (Time.time - m_fStartReloadTime) / ReloadTime; }
        }

        public EWeaponState State { get; private set; }
        public Item Owner { get; private set; }

        public ItemEquipmentSlotUpgrades Upgrades { get; private set; }

        public StaticData.weapon Record
        {
            get { return m_record; }
        }

        public StaticData.bullet RecordBullet
        {
            get { return m_recordBullet; }
        }

        /// <summary>
        /// When armedBullets is -1, the magazine starts full and storageBullets is not read, so the
        /// reserve stays at 0. Upgrades, when given, change m_record and m_recordBullet after both
        /// are loaded.
        /// </summary>
        public BaseWeapon(int iId, Item owner, int armedBullets= -1, int storageBullets = -1,ItemEquipmentSlotUpgrades upgrades = null)
        {
            m_record = StaticDb.Instance.weapon[iId];
            Owner = owner;
            Upgrades = upgrades;

            if (armedBullets == -1)
            {
                m_iCurrBulletsCount = MaxBulletsCount;
                m_fStartReloadTime = 0;
            }
            else
            {
                m_iCurrBulletsCount = armedBullets;
                m_storageBulletsCount = storageBullets;
            }

            m_recordBullet = StaticDb.Instance.bullet[m_record.bullet_id.Value];

            if (upgrades != null)
            {
                StaticData.Upgrades.WeaponUpgradesInfo.ApplyUpgrades(m_record.id.Value, upgrades.m_damage, upgrades.m_range,
                    upgrades.m_reload, upgrades.m_ammo, upgrades.m_fireRate, ref m_record, ref m_recordBullet);
            }
        }

        /// <summary>
        /// Runs the same ammo and cooldown tests as TryAttack but does not look at reload state. A
        /// MaxBulletsCount of 0 skips the ammo test.
        /// </summary>
        public bool IsCanAttack()
        {
            if (MaxBulletsCount > 0 && m_record.bullets_per_attack.Value > m_iCurrBulletsCount)
            {
                return false;
            }
            return Time.time - m_fOldAttackTime >= Cooldown;   
        }

        /// <summary>
        /// Returns false while a reload is still within ReloadTime, during cooldown, or when the
        /// magazine holds fewer rounds than one attack uses. On success the cooldown starts at
        /// once, before any reply arrives. Ammo is not reduced here; it changes only when
        /// TryAttack_Response applies the server's numbers.
        /// </summary>
        public virtual bool TryAttack(Vector3 vFrom, Vector3 vTo, int slotId, bool sendAttackToServer = true,int itemTargetId = -1, int chunkId = 0)
        {
            if (State == EWeaponState.Reload)
            {
                if ((Time.time - m_fStartReloadTime) < ReloadTime)
                {
                    return false;
                }
            }

            if (Time.time - m_fOldAttackTime < Cooldown)
            {
                return false;
            }
            if (MaxBulletsCount > 0 && m_record.bullets_per_attack.Value > m_iCurrBulletsCount)
            {
                return false;
            }
            if (sendAttackToServer)
            {
                Operations.TryAttack.SendRequest(Owner.Game, Owner, Id, slotId, vFrom, vTo, itemTargetId, chunkId, TryAttack_Response);
                m_fOldAttackTime = Time.time;
            }
            else
            {
                m_fOldAttackTime = Time.time; 
            }
            return true;
        }

        public void ChangeState(EWeaponState state)
        {
            EWeaponState oldState = State;
            State = state;
            // Every change into Reload restarts the reload timer, even if the weapon was already
            // reloading.
            if (State == EWeaponState.Reload)
            {
                m_fStartReloadTime = Time.time;
            }
            // Only a Reload-to-Idle change refills the magazine. With max 30 and 10 loaded: a
            // reserve of 50 becomes 30 loaded and 30 in reserve; a reserve of 25 becomes 30 loaded
            // and 5 in reserve; a reserve of 15 becomes 25 loaded and 0 in reserve.
            if (oldState == EWeaponState.Reload && state == EWeaponState.Idle)
            {
                if (m_storageBulletsCount >= MaxBulletsCount)
                {
                    int iAdding = (MaxBulletsCount - m_iCurrBulletsCount);
                    m_iCurrBulletsCount = MaxBulletsCount;
                    m_storageBulletsCount -= iAdding;
                }
                else
                {
                    if ((m_iCurrBulletsCount + m_storageBulletsCount) > MaxBulletsCount)
                    {
                        m_storageBulletsCount = m_iCurrBulletsCount + m_storageBulletsCount - MaxBulletsCount;
                        m_iCurrBulletsCount = MaxBulletsCount;
                    }
                    else
                    {
                        m_iCurrBulletsCount += m_storageBulletsCount;
                        m_storageBulletsCount = 0;
                    }
                }
            }
            if (onChangeState != null)
            {
                onChangeState(oldState);    
            }
        }

        /// <summary>
        /// If the server reports failure, nothing changes, and the cooldown already started by
        /// TryAttack stays in effect.
        /// </summary>
        void TryAttack_Response(IOperationHandler handler, EOpRet retCore)
        {
            MMO.Common.Operations.TryAttack.Response response = handler.GetResponse() as MMO.Common.Operations.TryAttack.Response;
            if (response.m_bSuccess)
            {
                m_iCurrBulletsCount = response.m_bulletsCount;
                m_storageBulletsCount = response.m_storateBulletsCount;
                if (onAttackSuccess != null)
                {
                    onAttackSuccess();    
                }
            }
        }
    }
}
