/*
 * Requests information about a clan by id and keeps the reply in the Rc only when it concerns the
 * player's own clan.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_GetClanInfo : MMO.Common.Operations.Cl2Rc_GetClanInfo
{
	public static Cl2Rc_GetClanInfo.Handler SendRequest( Rc rc, int clanId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_GetClanInfo.Handler(rc);
		handler.Request.m_clanId = clanId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_GetClanInfo, handler, callback );
		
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
			// The check uses the id that was sent. Asking for clan 5 while Rc.ClanId is 7 leaves
			// ClanInfo as it was, and the reply stays only in this handler.
			if( Request.m_clanId == m_rc.ClanId )
			{
				m_rc.ClanInfo = Response;
			}
			return EOpRet.Success;
		}
			  
		private Rc m_rc;
	}

}

} // namespace
