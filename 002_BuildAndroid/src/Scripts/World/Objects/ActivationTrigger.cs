/*
 * Scene object that synchronizes an activation rule, a box size and a list of object ids. In the
 * editor it draws a translucent green box of that size at its position.
 */
using System.Collections.Generic;
using MMO.Common;
using UnityEngine;
using MMO.Common.World.SceneObjectTypes;

namespace MMO.Client.Unity.World.Objects
{
    public class ActivationTrigger : SceneObjectWrapper
    {
        [SynchProperty]
        public EActivationRule activationRule;

        [SynchProperty]
        public MMO.Common.Mathv.Vec3 bound;

		[SynchProperty]
		public List<int> objects;
        public void OnDrawGizmos()
        {

            Gizmos.color = new Color(0.4f, 1, 0.3f, 0.7f);
            Gizmos.DrawCube(transform.position, new Vector3(bound.x, bound.y, bound.z));
        }
    }
}
