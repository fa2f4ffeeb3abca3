/*
 * Asks the game server to drop the weapon with the given id from the given slot. The handler's
 * constructor does not store the NetGame it receives. The handler only carries the request and
 * response, and any answer goes to the callback.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
public class Cl2Sv_DropWeapon : MMO.Common.Operations.Cl2Sv_DropWeapon
{
	public static Cl2Sv_DropWeapon.Handler SendRequest( NetGame game, int weaponId, int slotId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Sv_DropWeapon.Handler(game);
		handler.Request.m_weaponId = weaponId;
		handler.Request.m_slotId = slotId;

		game.RequestOperation( MMO.Common.Operations.EType.Cl2Sv_DropWeapon, handler, callback );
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
