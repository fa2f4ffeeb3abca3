/*
 * Asks Rc for the information of the account whose id is given, passing a handler with the id in
 * its request to rc.RequestOperation.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_GetUserInfo : MMO.Common.Operations.Cl2Rc_GetUserInfo
{
	public static Cl2Rc_GetUserInfo.Handler SendRequest( Rc rc, int iAccId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_GetUserInfo.Handler(rc);
		handler.Request.m_accId = iAccId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_GetUserInfo, handler, callback );
		
		return handler;
	}
	
	
	/// <summary>
	/// The handler adds nothing to its base, so the answer stays in its Response, on the handler
	/// that SendRequest returns.
	/// </summary>
	public class Handler : MMO.Common.Operations.ClBaseOperationHandler<Request,Response>
	{
		public Handler( Rc rc ) : base(new Request(),new Response())
		{
		}
	}

}

} // namespace
