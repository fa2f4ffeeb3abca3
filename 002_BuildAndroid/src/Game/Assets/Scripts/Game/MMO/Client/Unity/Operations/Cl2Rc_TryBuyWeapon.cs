/*
 * Asks the reception server to buy a weapon by id. On a successful answer, OnStart writes the
 * returned golds and money into Rc and updates Rc's item list. An item already held under the
 * returned item id gets the new count; otherwise a new item is built from the weapon id and count
 * and appended.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_TryBuyWeapon : MMO.Common.Operations.Cl2Rc_TryBuyWeapon
{
	public static Cl2Rc_TryBuyWeapon.Handler SendRequest( Rc rc, int weaponId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_TryBuyWeapon.Handler(rc);
		handler.Request.m_weaponId = weaponId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_TryBuyWeapon, handler, callback );
		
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

				// The lookup uses the server's item id, not the weapon id. Null means Rc holds no
				// such item yet.
				StaticData.item item = m_rc.FindItem(Response.m_itemId);
				if ( item != null )
				{
					item.count.Value = Response.m_count;
				}
				else
				{
					SItemInfo info = new SItemInfo();
					// -1 goes into the vehicle and custom item ids, just as the other buy handlers
					// pass -1 for the kinds they don't buy.
					info.m_vehicleId = -1;
					info.m_weaponId = Response.m_weaponId;
					info.m_customItemId = -1;
					info.m_count = Response.m_count;
					m_rc.Items.Add(info.ToDbItem(Response.m_itemId));
				}
			}
			return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
