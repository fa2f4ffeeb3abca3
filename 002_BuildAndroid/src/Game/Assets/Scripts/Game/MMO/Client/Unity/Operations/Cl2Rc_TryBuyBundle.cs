/*
 * Reports a purchase of a bundle to Rc, with the order id, the signature and a hashed token. On
 * success, the handler's OnStart replaces the Rc's items, money and golds with the server's
 * values.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_TryBuyBundle : MMO.Common.Operations.Cl2Rc_TryBuyBundle
{
	public static Cl2Rc_TryBuyBundle.Handler SendRequest( Rc rc, int bundleID, string orderId, string signature, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Rc_TryBuyBundle.Handler(rc);
		handler.Request.m_bundleID = bundleID;
		handler.Request.m_strOrder = orderId;
		handler.Request.m_strTransaction = signature;
		// The string that is hashed is the Rc token with the bundle id's decimal digits appended,
		// so for bundle 12 the token is followed by "12".
		handler.Request.m_strToken = MMO.Common.Utils.String.Hash(rc.Token + bundleID.ToString());
		
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_TryBuyBundle, handler, callback );
		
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
			// On failure nothing on the Rc changes, yet Success is returned either way.
			if ( Response.m_bSuccess )
			{
				// The items are cleared before the response's items are added, so the Rc ends up
				// with exactly the server's list; each key is passed to ToDbItem.
				m_rc.Items.Clear();
				foreach (var pair in Response.m_items)
					m_rc.Items.Add(pair.Value.ToDbItem(pair.Key));
				m_rc.Money = Response.m_iMoney;
				m_rc.Golds = Response.m_iGolds;
			}
			return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
