/*
 * Scene object that shows an air-drop animation when it receives event 0.
 */
namespace MMO.Client.Unity.World.Objects
{
    using MMO.Common.World.SceneObjectTypes;
    using System;
    using System.Collections;
    using UnityEngine;

    public class AirDropSpawn : SceneObjectWrapper
    {
        [SynchProperty]
        public float animationTime;
        public Animator m_dropViewPref;

        private Animator m_dropView;

        /// <summary>
        /// Event 0 creates a new copy of the animator prefab as a child. It resets the copy's local
        /// position, rotation and scale so it sits exactly on this object, then plays the airdrop
        /// state. A copy made by an earlier event stays in place. Other event ids are ignored.
        /// </summary>
        public override void HandleEvent(int iEventId, Hashtable param)
        {
            switch (iEventId)
            {
                case 0:
                {
                    this.m_dropView = UnityEngine.Object.Instantiate<Animator>(this.m_dropViewPref);
                    this.m_dropView.transform.parent = base.transform;
                    this.m_dropView.transform.localPosition = Vector3.zero;
                    this.m_dropView.transform.localRotation = Quaternion.identity;
                    this.m_dropView.transform.localScale = Vector3.one;
                    this.m_dropView.Play("airdrop");
                    break;
                }
                default:
                    return;
            }
        }
    }
}
