/*
 * Reports an explosion to the game server. The request holds the given item's id, the bullet,
 * target and weapon record ids, and the position split into three floats. The item is dereferenced
 * for its Id, so a null item throws before anything is sent. The handler adds no response
 * handling.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
public class CreateExplosion : MMO.Common.Operations.CreateExplosion
{
	public static CreateExplosion.Handler SendRequest( NetGame game, Item item, Vector3 vPos, int bulletItemId, int targetItemId, int weaponDbId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new CreateExplosion.Handler(game);
		handler.Request.m_itemId = item.Id;
		handler.Request.m_bulletItemId = bulletItemId;
		handler.Request.m_targetItemId = targetItemId;
		handler.Request.m_weaponDbId = weaponDbId;
		handler.Request.m_fPosX = vPos.x;
		handler.Request.m_fPosY = vPos.y;
		handler.Request.m_fPosZ = vPos.z;

		game.RequestOperation( MMO.Common.Operations.EType.CreateExplosion, handler, callback );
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
