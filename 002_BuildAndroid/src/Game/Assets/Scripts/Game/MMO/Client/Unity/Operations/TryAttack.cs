/*
 * Sends the game server an attack request for an owner item. It holds the owner's id and byte-cast
 * type, the from and to points, the weapon and slot ids, a target item id and a chunk id. The to
 * point is written into the m_fSpawnDir fields. The owner is dereferenced, so it must not be null.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
public class TryAttack : MMO.Common.Operations.TryAttack
{
	public static TryAttack.Handler SendRequest( NetGame game, Item owner, int weaponId, int slotId, Vector3 vFrom, Vector3 vTo, int itemTargetId, int chunkId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new TryAttack.Handler(game);
		handler.Request.m_itemId = owner.Id;
		handler.Request.m_itemType = (byte)owner.Type;
		handler.Request.m_fSpawnPosX = vFrom.x;
		handler.Request.m_fSpawnPosY = vFrom.y;
		handler.Request.m_fSpawnPosZ = vFrom.z;
		handler.Request.m_fSpawnDirX = vTo.x;
		handler.Request.m_fSpawnDirY = vTo.y;
		handler.Request.m_fSpawnDirZ = vTo.z;
		// These casts truncate without a check. The weapon and slot ids keep their low 16 bits:
		// 70000 becomes 4464 and -1 becomes 65535. The chunk id keeps its low 8 bits, so 256
		// becomes 0.
		handler.Request.m_iWeaponId = (ushort)weaponId;
		handler.Request.m_iSlotId = (ushort)slotId;
		handler.Request.m_itemTargetId = itemTargetId;
		handler.Request.m_chunkId = (byte)chunkId;

		game.RequestOperation( MMO.Common.Operations.EType.TryAttack, handler, callback );
		return handler;
	}
	
	
	public class Handler : MMO.Common.Operations.ClBaseOperationHandler<Request,Response>
	{
		public Handler( NetGame game ) : base(new Request(),new Response())
		{
		}
	}

}

} // namespace
