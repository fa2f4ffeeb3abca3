/*
 * Lists the damage animation modes, with NONE as 0 and UNDERGROUND and FRAMES numbered after it.
 */
using MMO.Client.Unity.Items;
using MMO.Common.World;
using MMO.Common.NetData;
using MMO.Common.Operations;
using UnityEngine;

namespace MMO.Client.Unity.World.Objects
{
	public enum EDamageAnimMode : int
	{
		NONE = 0,
		UNDERGROUND,
		FRAMES
	}
}
