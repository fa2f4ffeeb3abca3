/*
 * Asks Rc to remove the given player from the given clan; both ids go in the request. SendRequest
 * returns the handler that is passed to rc.RequestOperation.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_KickFromClan : MMO.Common.Operations.Cl2Rc_KickFromClan
{
	public static Cl2Rc_KickFromClan.Handler SendRequest( Rc rc, int playerId, int clanId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_KickFromClan.Handler(rc);
		handler.Request.m_playerId = playerId;
		handler.Request.m_clanId = clanId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_KickFromClan, handler, callback );
		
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
