/*
 * Scene object with synchronized hit points, team and death flag. It shows damage either by
 * sinking or by switching between per-hp frames. Event 0 kills it by disabling it. Disabling swaps
 * in an optional static replacement object. Damage and destroy effects are spawned only outside
 * replication, so state replayed during replication changes the object's look without effects.
 */
using System.Collections;
using MMO.Client.Unity.Items;
using MMO.Common;
using UnityEngine;
using MMO.Common.World.SceneObjectTypes;

namespace MMO.Client.Unity.World.Objects
{
    public class Destroyable : SceneObjectWrapper
    {
        [SynchProperty]
        public int hp;
        [SynchProperty]
        public int hpMax;
        [SynchProperty]
        public int teamId;
        [SynchProperty]
        public bool isDead;
        [SynchProperty]
        public MMO.Common.Mathv.Vec3 bound;

        public EDamageAnimMode m_eDamageAnimMode;
        public Transform m_damageEffect;
        public Transform m_destroyEffect;
        public Transform[] m_hpFrames;

        public Transform m_replaceObject;

        private Transform m_replaceObjInstance;

        public override void HandleEvent(int iEventId, Hashtable param)
        {
            switch(iEventId)
            {
                case 0:
                {
                    OnDeath();
                    break;
                }
            }
        }

        /// <summary>
        /// Runs on every hp change, up or down. UNDERGROUND mode lowers the object by 1.3 units
        /// each time.
        /// </summary>
        protected override void OnPropertyChanged(string strName)
        {
            if (strName == "hp")
            {
                if (m_eDamageAnimMode == EDamageAnimMode.UNDERGROUND)
                {
                    transform.position = transform.position - new Vector3(0, 1.3f, 0);
                }

                // FRAMES mode hides all frames and then shows the one indexed by hp. Values of hp
                // outside 0 to frames count minus 1 leave the frames unchanged.
                if (m_eDamageAnimMode == EDamageAnimMode.FRAMES &&
                    m_hpFrames.Length > hp && hp >= 0)
                {
						
					foreach(Transform frame in m_hpFrames)
					{
						frame.gameObject.SetActive(false);
					}

					if (m_hpFrames[hp] != null)
					{
						m_hpFrames[hp].gameObject.SetActive(true);
					}
                }

                if (InReplication == false && m_damageEffect != null)
                {
                    NetGame.Instance.PoolObjectsFactory.SpawnEffect(m_damageEffect,
                                                                    transform.position, transform.rotation, 4);
                }
            }
        }

        /// <summary>
        /// Any earlier replacement is destroyed first, so at most one exists. A new one is made
        /// only when the object becomes disabled.
        /// </summary>
        protected override void OnEnabledChanged()
        {
            if (m_replaceObjInstance != null)
            {
                Destroy(m_replaceObjInstance.gameObject);
            }

            if (Enabled == false &&
                m_replaceObject != null)
            {
                m_replaceObjInstance = Instantiate(m_replaceObject, transform.position, transform.rotation);
                m_replaceObjInstance.gameObject.isStatic = true;
            }
        }

        /// <summary>
        /// Going through the Enabled setter triggers OnEnabledChanged, which puts the replacement
        /// object in place, but only if the object was active.
        /// </summary>
        void OnDeath()
        {
            Enabled = false;
            if (InReplication == false &&
                m_destroyEffect != null)
            {
                NetGame.Instance.PoolObjectsFactory.SpawnEffect(m_destroyEffect,
                                                                transform.position, transform.rotation, 4);
            }
        }
    }
}
