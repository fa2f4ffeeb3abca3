/*
 * Buys a vehicle through the reception server, passing the vehicle id, an order id, a signature
 * and a sale token. On a successful answer, OnStart hands Rc.OnItemBought the returned golds,
 * money, item id and vehicle id, with -1 for the custom item. It also passes the vehicle's
 * parts_to_craft from StaticDb.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class TryBuyVehicle : MMO.Common.Operations.TryBuyVehicle
{
	public static TryBuyVehicle.Handler SendRequest( Rc rc, int iVehicleId, string orderId, string signature, string strSaleToken, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new TryBuyVehicle.Handler(rc);
		handler.Request.m_iVehicleId = iVehicleId;
		handler.Request.m_strOrder = orderId;
		// The signature travels in the m_strTransaction field.
		handler.Request.m_strTransaction = signature;
		handler.Request.m_strSaleToken = strSaleToken;
		
		rc.RequestOperation( MMO.Common.Operations.EType.TryBuyVehicle, handler, callback );
		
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
			if ( Response.m_bSuccess )
				m_rc.OnItemBought(Response.m_iGolds, Response.m_iMoney, Response.m_iItemId, Response.m_iVehicleId, -1, StaticDb.Instance.vehicle[Response.m_iVehicleId].parts_to_craft.Value);
			return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
