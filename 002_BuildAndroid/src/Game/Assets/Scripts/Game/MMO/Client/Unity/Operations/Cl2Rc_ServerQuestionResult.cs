/*
 * Sends the player's yes or no answer to a server question, identified by its guid, through Rc.
 * The handler adds nothing to its base, and the callback defaults to null.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_ServerQuestionResult : MMO.Common.Operations.Cl2Rc_ServerQuestionResult
{
	public static Cl2Rc_ServerQuestionResult.Handler SendRequest( Rc rc, string guid, bool result, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_ServerQuestionResult.Handler(rc);
		handler.Request.m_guid = guid;
		handler.Request.m_result = result;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_ServerQuestionResult, handler, callback );
		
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
