/*
 * Scene object that holds a cannon's synchronized team, range radius, weapon and vehicle ids, and
 * bullet spawn offsets.
 */
using UnityEngine;
using MMO.Common.World.SceneObjectTypes;
using MMO.Client.Unity.Items;



namespace MMO.Client.Unity.World.Objects
{
	public class StaticCannon : SceneObjectWrapper
	{
		[SynchProperty]
		public int teamId;

		[SynchProperty]
		public float radius;

		[SynchProperty]
		public int weaponId;

		[SynchProperty]
		public int vehicleId;

		[SynchProperty]
		public float bulletSpawnOffsetX;

		[SynchProperty]
		public float bulletSpawnOffsetY;

		public StaticCannon()
		{
		}
	}
}
