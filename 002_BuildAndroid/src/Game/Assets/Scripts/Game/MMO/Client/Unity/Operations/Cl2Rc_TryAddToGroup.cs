/*
 * Asks Rc to add the player with the given id to the group. The handler is returned after being
 * passed to rc.RequestOperation.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_TryAddToGroup : MMO.Common.Operations.Cl2Rc_TryAddToGroup
{
	public static Cl2Rc_TryAddToGroup.Handler SendRequest( Rc rc, int iId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_TryAddToGroup.Handler(rc);
		handler.Request.m_id = iId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_TryAddToGroup, handler, callback );
		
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
