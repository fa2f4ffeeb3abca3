/*
 * Fetches the state of the box slots from the server with an empty request. OnStart passes the
 * reply's state to the BoxSlots of the Rc given to SendRequest, through SetRcState.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_GetBoxesState : MMO.Common.Operations.Cl2Rc_GetBoxesState
{
	public static Cl2Rc_GetBoxesState.Handler SendRequest( Rc rc, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_GetBoxesState.Handler(rc);
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_GetBoxesState, handler, callback );
		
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
			m_rc.BoxSlots.SetRcState( Response.m_state );
            return EOpRet.Success;
		}

		private Rc m_rc ;
	}

}

} // namespace
