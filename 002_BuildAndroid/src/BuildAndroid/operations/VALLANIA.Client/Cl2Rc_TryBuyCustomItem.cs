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
			if ( Response.m_success )
			{
				m_rc.Golds = Response.m_golds;
				m_rc.Money = Response.m_money;

				// a bought item is whole: as many parts as it takes to craft it (the parts had are that item)
				int parts = StaticDb.Instance.custom_item[Response.m_customItemId].parts_to_craft.Value;
				StaticData.item had = m_rc.FindItem(Response.m_itemId);
				if ( had != null )
				{
					had.count.Value = System.Math.Max(had.count.Value, parts);
				}
				else
				{
					SItemInfo info = new SItemInfo();
					info.m_vehicleId = -1;
					info.m_weaponId = -1;
					info.m_customItemId = Response.m_customItemId;
					info.m_count = parts;
					m_rc.Items.Add(info.ToDbItem(Response.m_itemId));
				}
			}
			return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
