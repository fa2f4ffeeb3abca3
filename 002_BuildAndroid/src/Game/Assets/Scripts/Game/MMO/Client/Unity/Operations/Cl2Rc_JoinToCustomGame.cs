/*
 * Asks Rc to join the custom game with the given guid and password, both sent as given. The
 * handler, which adds nothing to its base, is returned to the caller.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_JoinToCustomGame : MMO.Common.Operations.Cl2Rc_JoinToCustomGame
{
	public static Cl2Rc_JoinToCustomGame.Handler SendRequest( Rc rc, string guid, string password, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_JoinToCustomGame.Handler(rc);
		handler.Request.m_guid = guid;
		handler.Request.m_password = password;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_JoinToCustomGame, handler, callback );
		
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
