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
			{
				m_rc.Golds = Response.m_iGolds;
				m_rc.Money = Response.m_iMoney;

				// a bought vehicle is whole: as many parts as it takes to craft it (the parts had are that item)
				int parts = StaticDb.Instance.vehicle[Response.m_iVehicleId].parts_to_craft.Value;
				StaticData.item had = m_rc.FindItem(Response.m_iItemId);
				if ( had != null )
				{
					had.count.Value = System.Math.Max(had.count.Value, parts);
				}
				else
				{
					SItemInfo info = new SItemInfo();
					info.m_vehicleId = Response.m_iVehicleId;
					info.m_weaponId = -1;
					info.m_customItemId = -1;
					info.m_count = parts;
					m_rc.Items.Add(info.ToDbItem(Response.m_iItemId));
				}
			}
			return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
