/*
 * Asks the server to create a custom game. SendRequest copies the vehicle id, player limit,
 * region, password and map name into the request and passes the Handler with the optional callback
 * to the Rc. OnStart touches no client state and returns Success.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_CreateCustomGame : MMO.Common.Operations.Cl2Rc_CreateCustomGame
{
	public static Cl2Rc_CreateCustomGame.Handler SendRequest( Rc rc, int vehicleId, int maxPl, string region, string passw, string map,
		System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_CreateCustomGame.Handler(rc);
		handler.Request.m_maxPlayers = maxPl;
		handler.Request.m_region = region;
		handler.Request.m_password = passw;
		handler.Request.m_vehicleId = vehicleId;
        handler.Request.m_map = map;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_CreateCustomGame, handler, callback );
		
		return handler;
	}
	
	
	public class Handler : MMO.Common.Operations.ClBaseOperationHandler<Request,Response>
	{
		public Handler( Rc rc ) : base(new Request(),new Response())
		{
		}
		
		public override EOpRet OnStart ()
		{
			return EOpRet.Success;
		}
	}

}

} // namespace
