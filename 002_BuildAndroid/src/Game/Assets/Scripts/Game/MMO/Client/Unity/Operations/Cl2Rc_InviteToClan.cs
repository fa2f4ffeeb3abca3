/*
 * Sends an invitation to a clan for the given player id through Rc, and returns the handler that
 * was passed to rc.RequestOperation.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_InviteToClan : MMO.Common.Operations.Cl2Rc_InviteToClan
{
	public static Cl2Rc_InviteToClan.Handler SendRequest( Rc rc, int playerId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_InviteToClan.Handler(rc);
		// Only the player id is sent; the request names no clan.
		handler.Request.m_playerId = playerId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_InviteToClan, handler, callback );
		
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
