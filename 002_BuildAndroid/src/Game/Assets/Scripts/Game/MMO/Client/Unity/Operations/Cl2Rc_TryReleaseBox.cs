/*
 * Asks the server to open the box in a slot, optionally with a box id to buy. On the reply it
 * replaces the Rc's box state, item list, money and gold, then raises onReleaseBox.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_TryReleaseBox : MMO.Common.Operations.Cl2Rc_TryReleaseBox
{
	public static Cl2Rc_TryReleaseBox.Handler SendRequest( Rc rc, int slotIndex,int boxId = -1, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_TryReleaseBox.Handler(rc);
		handler.Request.m_boxSlotIndex = slotIndex;
		handler.Request.m_buyBoxId = boxId;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_TryReleaseBox, handler, callback );
		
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
			m_rc.BoxSlots.SetRcState( Response.m_state );
			// The item list is rebuilt from scratch: each pair in m_items becomes one item through
			// ToDbItem with its key, so items missing from the reply are gone.
			m_rc.Items.Clear();
			foreach (var pair in Response.m_items)
			{
				var item = pair.Value.ToDbItem(pair.Key);
				m_rc.Items.Add(item);
			}
			m_rc.Money = Response.m_money;
			m_rc.Golds= Response.m_gold;
			// The listener runs only when one is set, and it receives the whole Response.
			if (m_rc.onReleaseBox!=null)
			{
				m_rc.onReleaseBox(Response);
			}
			return EOpRet.Success;
		}

        /// <summary>
        /// On failure the box slots are reloaded through LoadAsynch before the base class handles
        /// the code.
        /// </summary>
        public override void OnFauled(ReturnCode code)
        {
			m_rc.BoxSlots.LoadAsynch(null);
            base.OnFauled(code);
        }
        private Rc m_rc ;
	}

}

} // namespace
