/*
 * Sends the game server an item's id, its type and a target position split into three floats.
 * EItemType is a byte enum, so the byte cast keeps the type's value. The handler discards the
 * NetGame and adds no response handling.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
public class LookToPoint : MMO.Common.Operations.LookToPoint
{
	public static LookToPoint.Handler SendRequest( NetGame game, Item item, Vector3 vTargetPos, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new LookToPoint.Handler(game);
		handler.Request.m_itemId = item.Id;
		handler.Request.m_itemType = (byte)item.Type;
		handler.Request.m_fTargetPosX = vTargetPos.x;
		handler.Request.m_fTargetPosY = vTargetPos.y;
		handler.Request.m_fTargetPosZ = vTargetPos.z;

		game.RequestOperation( MMO.Common.Operations.EType.LookToPoint, handler, callback );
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
