/*
 * Asks the server to ban a user from a chat channel. SendRequest copies the channel, user name,
 * message, hours and account id into the request and hands the Handler to the Rc with the optional
 * callback. The handler changes no client state, and OnStart returns Success.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_ChatBan : MMO.Common.Operations.Cl2Rc_ChatBan
{
	public static Cl2Rc_ChatBan.Handler SendRequest( Rc rc, int iChannel, string strName, string strMessage, int iHours, int iAccId,  
		System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler= new Cl2Rc_ChatBan.Handler(rc);
		
		// fill in request data
		handler.Request.m_userName = strName;
		handler.Request.m_iChannelId = iChannel;
		handler.Request.m_message = strMessage;
		handler.Request.m_iHours = iHours;
		handler.Request.m_iAccId = iAccId;
		
		// execute operation
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_ChatBan, handler, callback );
		return handler;
	}
	
	
	public class Handler : MMO.Common.Operations.ClBaseOperationHandler<Request,Response>
	{
		public Handler( Rc rc ) : base(new Request(),new Response())
		{
		}
		public override EOpRet OnStart ()
		{			
			return EOpRet.Success;
		}
	}

}

} // namespace
