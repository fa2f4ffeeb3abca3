/*
 * Asks the reception server to put the item instance with the given id into the named equipment
 * slot. OnStart then replaces Rc.Equip with the equipment the answer carries. The handler keeps
 * the Rc it was built with so that OnStart can write to it.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_TryChangeEquipSlot : MMO.Common.Operations.Cl2Rc_TryChangeEquipSlot
{
	public static Cl2Rc_TryChangeEquipSlot.Handler SendRequest( Rc rc, string slotName, int itemInstanceId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_TryChangeEquipSlot.Handler(rc);
		handler.Request.m_slotName = slotName;
		handler.Request.m_itemInstanceId = itemInstanceId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_TryChangeEquipSlot, handler, callback );
		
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
			// A null m_equip leaves the local equipment as it was.
			if ( Response.m_equip != null )
				m_rc.Equip = Rc.ToEquip(Response.m_equip);
			return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
