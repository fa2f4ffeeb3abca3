/*
 * Scene object that flies a rocket toward its synchronized target after being enabled. When
 * disabled, it leaves an explosion effect behind and returns to its start point.
 */
using UnityEngine;
using MMO.Common.World.SceneObjectTypes;

namespace MMO.Client.Unity.World.Objects
{
    public class BigRoket : SceneObjectWrapper
    {
        [SynchProperty]
        public SceneObjectWrapper targetObject;

        public Transform explosionEffect;

        Vector3 m_vStartPosition;
        float m_fLaunchTime;

        public override void OnStart()
        {
            m_vStartPosition = transform.position;
        }

        /// <summary>
        /// k counts tenths of ten seconds since launch, and the end height itself moves with k, so
        /// the path arcs. With a start height of 10: at k 0.5 the end height is 35 and the rocket
        /// sits at 22.5; at k 1 it reaches the target's x and z at height 10. Past ten seconds Lerp
        /// clamps to the end point, whose height keeps falling below the start.
        /// </summary>
        public void Update()
        {
            float k = (Time.time - m_fLaunchTime) / 10f;
            Vector3 vEndPos = new Vector3(targetObject.transform.position.x, m_vStartPosition.y + m_vStartPosition.y *(1- k)* 5, targetObject.transform.position.z);
            transform.position = Vector3.Lerp(m_vStartPosition, vEndPos, k);
        }

        /// <summary>
        /// Disabling spawns an explosion that is destroyed after 10 s, hides the rocket and puts it
        /// back at its start. Enabling shows it and restarts the flight timer.
        /// </summary>
        protected override void OnEnabledChanged()
        {
            if (Enabled == false)
            {
                Destroy(Instantiate(explosionEffect, transform.position, Quaternion.identity).gameObject, 10);
                gameObject.SetActive(false);
                transform.position = m_vStartPosition;
            }
            else
            {
                gameObject.SetActive(true);
                m_fLaunchTime = Time.time;
            }
        }
    }
}
