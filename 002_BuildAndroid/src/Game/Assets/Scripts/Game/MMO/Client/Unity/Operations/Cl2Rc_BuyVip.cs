/*
 * Sends a VIP purchase to the server and, when the reply reports success, copies the new balances
 * and VIP end time into the Rc. SendRequest fills the request from the store, order and
 * transaction ids, and the Handler keeps the Rc so OnStart can write to it.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_BuyVip : MMO.Common.Operations.Cl2Rc_BuyVip
{
	public static Cl2Rc_BuyVip.Handler SendRequest( Rc rc , string storeId, string orderId, string transactionId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_BuyVip.Handler(rc);
        // The store id is not sent as given: rc.Token is put in front of it and the whole string
        // is hashed, so the same store id gives a different value for each token.
        handler.Request.m_storeId = MMO.Common.Utils.String.Hash(rc.Token + storeId);
        handler.Request.m_order = orderId;
        handler.Request.m_transaction = transactionId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_BuyVip, handler, callback );
		
		return handler;
	}
	
	
	public class Handler : MMO.Common.Operations.ClBaseOperationHandler<Request,Response>
	{
		public Handler( Rc rc ) : base(new Request(),new Response())
		{
			m_rc = rc;
		}

        public override EOpRet OnStart()
        {
            // A reply with m_bSuccess false leaves golds, money and VIP time unchanged, yet
            // OnStart still returns Success.
            if ( Response.m_bSuccess ) {
                m_rc.Golds = Response.m_golds;
                m_rc.Money = Response.m_money;
                m_rc.VipEndSecondsTime = Response.m_vipTimeEndSeconds;
            }
            return EOpRet.Success;
        }
				
		private Rc m_rc ;
	}

}

} // namespace
