/*
 * Sends a group action through Rc. The action goes out as its byte value in the request, and the
 * handler adds nothing to its base.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_GroupAction : MMO.Common.Operations.Cl2Rc_GroupAction
{
	public static Cl2Rc_GroupAction.Handler SendRequest( Rc rc, EGroupAction action, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_GroupAction.Handler(rc);
		// The enum is cast to a byte, so only its low eight bits are sent.
		handler.Request.m_action = (byte)action;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_GroupAction, handler, callback );
		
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
