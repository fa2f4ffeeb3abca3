/*
 * Asks the game server to let a player item pick up a weapon item into the given slot. The request
 * holds the player's id and byte-cast type, the weapon item's id and the slot id. Both items are
 * dereferenced, so neither may be null.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
public class TryPickUp : MMO.Common.Operations.TryPickUp
{
	public static TryPickUp.Handler SendRequest( NetGame game, Item player, Item weaponItem, ushort weaponSlotId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new TryPickUp.Handler(game);
		handler.Request.m_itemId = player.Id;
		handler.Request.m_itemType = (byte)player.Type;
		handler.Request.m_weaponItemId = weaponItem.Id;
		handler.Request.m_weaponSlotId = weaponSlotId;

		game.RequestOperation( MMO.Common.Operations.EType.TryPickUp, handler, callback );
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
