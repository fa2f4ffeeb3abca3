/*
 * Asks the server to consume a weapon, then sets that weapon's count in the local item list from
 * the reply.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_ConsumeWeapon : MMO.Common.Operations.Cl2Rc_ConsumeWeapon
{
	public static Cl2Rc_ConsumeWeapon.Handler SendRequest( Rc rc, int weaponId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_ConsumeWeapon.Handler(rc);
		handler.Request.m_weaponId=weaponId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_ConsumeWeapon, handler, callback );
		
		return handler;
	}
	
	
	public class Handler : MMO.Common.Operations.ClBaseOperationHandler<Request,Response>
	{
		public Handler( Rc rc ) : base(new Request(),new Response())
		{
		}
		
		public override EOpRet OnStart ()
		{
			// This searches Rc.Instance, not the Rc passed to SendRequest, and matches on the
			// weapon id in the reply. Items with a null weapon_id are skipped, only the first
			// match gets the new count, and with no match nothing changes.
			foreach (var item in Rc.Instance.Items)
			{
				if ( !item.weapon_id.IsNull && item.weapon_id.Value == this.Response.m_weaponId  )
				{
					item.count.Value = Response.m_count;
					break;
				}
			}
			return EOpRet.Success;
		}
	}

}

} // namespace
