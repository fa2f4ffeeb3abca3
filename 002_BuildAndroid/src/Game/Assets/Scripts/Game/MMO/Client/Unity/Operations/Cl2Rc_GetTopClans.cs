/*
 * Requests the top clans through Rc. SendRequest passes a new handler holding the Rc to
 * rc.RequestOperation and returns that handler.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_GetTopClans : MMO.Common.Operations.Cl2Rc_GetTopClans
{
	public static Cl2Rc_GetTopClans.Handler SendRequest( Rc rc, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_GetTopClans.Handler(rc);
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_GetTopClans, handler, callback );
		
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
			// The response's clan list replaces rc.TopClans as it is, and the handler always
			// reports Success.
			m_rc.TopClans = Response.m_clans;
			return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
