/*
 * Sends the reception server a game request carrying one vehicle id. The handler takes an Rc but
 * keeps no reference to it and adds no response handling, so any answer goes to the callback.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class GameRequest : MMO.Common.Operations.GameRequest
{
	public static GameRequest.Handler SendRequest( Rc rc, int iVehicleId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new GameRequest.Handler(rc);
		handler.Request.m_iVehicleId = iVehicleId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.GameRequest, handler, callback );
		
		return handler;
	}
	
	
	public class Handler : MMO.Common.Operations.ClBaseOperationHandler<Request,Response>
	{
		public Handler( Rc rc ) : base(new Request(),new Response())
		{
		}
	}

}

} // namespace
