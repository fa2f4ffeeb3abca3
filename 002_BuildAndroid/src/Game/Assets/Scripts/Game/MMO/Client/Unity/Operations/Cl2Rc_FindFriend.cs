/*
 * Sends a search for a friend by name to the server. SendRequest puts the name in the request and
 * hands the Handler to the Rc. OnStart makes no local changes, so anything found stays in the
 * handler's Response.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_FindFriend : MMO.Common.Operations.Cl2Rc_FindFriend
{
	public static Cl2Rc_FindFriend.Handler SendRequest( Rc rc, string strName, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_FindFriend.Handler(rc);
		handler.Request.m_name = strName;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_FindFriend, handler, callback );
		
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
