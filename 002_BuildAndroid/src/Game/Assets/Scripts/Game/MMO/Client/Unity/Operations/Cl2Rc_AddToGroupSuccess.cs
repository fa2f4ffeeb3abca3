/*
 * Sends the add-to-group-success operation to the server: SendRequest builds a Handler, puts the
 * given id in its request and passes both to the Rc with an optional callback. The handler keeps
 * the Rc but changes no client state, and OnStart just returns Success.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_AddToGroupSuccess : MMO.Common.Operations.Cl2Rc_AddToGroupSuccess
{
	public static Cl2Rc_AddToGroupSuccess.Handler SendRequest( Rc rc, int iId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_AddToGroupSuccess.Handler(rc);
		handler.Request.m_id=iId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_AddToGroupSuccess, handler, callback );
		
		return handler;
	}
	
	
	public class Handler : MMO.Common.Operations.ClBaseOperationHandler<Request,Response>
	{
		public Handler( Rc rc ) : base(new Request(),new Response())
		{
			m_rc = rc;
		}
		
		public override EOpRet OnStart ()
		{
			return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
