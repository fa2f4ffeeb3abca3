/*
 * Requests the open game rooms with an empty request. OnStart stores nothing in the Rc and returns
 * Success, so whatever the reply holds stays in the handler's Response.
 */
using UnityEngine;
using MMO.Common;
using MMO.Client.Unity.Reseption;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_GetOpenGameRooms : MMO.Common.Operations.Cl2Rc_GetOpenGameRooms
{
	public static Cl2Rc_GetOpenGameRooms.Handler SendRequest( Rc rc, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_GetOpenGameRooms.Handler(rc);
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_GetOpenGameRooms, handler, callback );
		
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
