/*
 * Claims a reward identified by a token and copies the reply's gold, money, experience and box
 * slot state into the Rc.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_GetReward : MMO.Common.Operations.Cl2Rc_GetReward
{
	public static Cl2Rc_GetReward.Handler SendRequest( Rc rc, string token, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_GetReward.Handler(rc);
		handler.Request.m_token=token;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_GetReward, handler, callback );
		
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
			// These values replace the Rc's totals rather than adding to them, and no success flag
			// is checked before they are written.
			m_rc.Golds = Response.m_gold;
			m_rc.Money = Response.m_money;
			m_rc.Xp = Response.m_xp;
			m_rc.BoxSlots.SetRcState(Response.m_boxesState);
            return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
