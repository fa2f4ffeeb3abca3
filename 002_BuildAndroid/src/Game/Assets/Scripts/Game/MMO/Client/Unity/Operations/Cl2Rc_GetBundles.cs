/*
 * Fetches the starter and rotating bundles for an account id and stores them in the Rc. Each
 * OnStart call replaces both Bundle objects with new ones.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_GetBundles : MMO.Common.Operations.Cl2Rc_GetBundles
{
	public static Cl2Rc_GetBundles.Handler SendRequest( Rc rc, int id,
		System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler= new Cl2Rc_GetBundles.Handler(rc);
		handler.Request.m_accId = id;
		
		// execute operation
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_GetBundles, handler, callback );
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
			m_rc.StarterBundle = new Bundle();
			m_rc.StarterBundle.id = Response.m_starter_bundle;
			// The reply holds the time remaining, not a fixed moment, and it is added to the local
			// clock. For example, 2 hours left, read at 10:00, gives an endtime of 12:00 local
			// time.
			m_rc.StarterBundle.endtime = System.DateTime.Now.Add(Response.m_starter_bundle_endtime);

			m_rc.RotateBundle = new Bundle();
			m_rc.RotateBundle.id = Response.m_rotate_bundle;
			m_rc.RotateBundle.endtime = System.DateTime.Now.Add(Response.m_rotate_bundle_endtime);

			return EOpRet.Success;
		}
		
		private Rc m_rc;
	}

}

} // namespace
