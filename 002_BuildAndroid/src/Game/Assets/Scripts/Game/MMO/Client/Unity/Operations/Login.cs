/*
 * Logs in to the reception server with an access guid. When the answer is of the base login type,
 * OnStart copies the account into Rc: ids and token, currencies and xp, owned items, friends,
 * account and chat times, sales, equipment and clan. It then asks for clan info when there is a
 * clan, stamps the login time and tells Rc's listener.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;
using System.Collections.Generic;

namespace MMO.Client.Unity.Operations
{
public class Login : MMO.Common.Operations.Login
{
	public static Login.Handler SendRequest( Rc rc, string accessGuid, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Login.Handler(rc);
		handler.Request.m_accessGuid = accessGuid;
		
		rc.RequestOperation( MMO.Common.Operations.EType.Login, handler, callback );
		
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
			// Wait-queue and bad-version answers return here with Success and leave every Rc field
			// unchanged.
			if ( Response.m_eLoginType != ELoginType.LoginType_Base )
				return EOpRet.Success;

			m_rc.AccountId = Response.m_iAccontId;
			m_rc.Token = Response.m_strConnectionToken;
			m_rc.Golds = Response.m_iGolds;
			m_rc.Money = Response.m_iMoney;
			m_rc.Xp = Response.m_xp;
			m_rc.UserName = Response.m_strUserName;

			// The item list is rebuilt rather than merged, so items from an earlier login are
			// dropped. Each vehicle entry becomes an item under its dictionary key.
			m_rc.Items = new List<StaticData.item>();
			foreach (var pair in Response.m_vehicles)
				m_rc.Items.Add(pair.Value.ToDbItem(pair.Key));

			m_rc.Friends = new List<FriendInfo>();
			foreach (var pair in Response.m_friends)
			{
				byte state;
				// A friend missing from m_friendsStates keeps state 0 and so shows as offline. Any
				// nonzero byte counts as online.
				Response.m_friendsStates.TryGetValue(pair.Key, out state);
				m_rc.Friends.Add(new FriendInfo() { id = pair.Key, name = pair.Value, online = state != 0 });
			}

			m_rc.AccountType = Response.m_iAccountType;
			m_rc.ChatBannedMinutesTime = Response.m_iChatBannedMinutesTime;
			m_rc.SelectedVechicleId = Response.m_iSelectedVechicleId;
			m_rc.AccountCreateSecondsTime = Response.m_iAccontCreateSecondsTime;
			m_rc.VipEndSecondsTime = Response.m_vipEndSecondsTime;
			m_rc.Sales = Response.m_sales;

			m_rc.Equip = Rc.ToEquip(Response.m_equip);

			m_rc.ClanId = Response.m_clanId;
			// Only a positive clan id sends Cl2Rc_GetClanInfo, and the request goes without a
			// callback.
			if ( m_rc.ClanId > 0 )
				Cl2Rc_GetClanInfo.SendRequest(m_rc, m_rc.ClanId);

			m_rc.LoginTime = Time.time;
			// The listener is called last, after every Rc field above has been set.
			m_rc.Listener.OnLogining(m_rc.AccountId, m_rc.Token);
			return EOpRet.Success;
		}
				
		private Rc m_rc ;
	}

}

} // namespace
