/*
 * Sends the reception server a request to buy one custom item and, when the answer reports
 * success, hands Rc.OnItemBought the returned golds, money and item id together with the item's
 * parts_to_craft value from StaticDb. SendRequest fills the request, passes the handler to
 * Rc.RequestOperation and returns it.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_TryBuyCustomItem : MMO.Common.Operations.Cl2Rc_TryBuyCustomItem
{
	public static Cl2Rc_TryBuyCustomItem.Handler SendRequest( Rc rc, int customItemId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_TryBuyCustomItem.Handler(rc);
		handler.Request.m_customItemId = customItemId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_TryBuyCustomItem, handler, callback );
		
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
			// -1 goes into the vehicle id, the slot TryBuyVehicle fills instead. OnStart returns
			// Success even when m_success is false, so the flag is the only sign of a refused
			// purchase.
			if ( Response.m_success )
				m_rc.OnItemBought(Response.m_golds, Response.m_money, Response.m_itemId, -1, Response.m_customItemId, StaticDb.Instance.custom_item[Response.m_customItemId].parts_to_craft.Value);
			return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
