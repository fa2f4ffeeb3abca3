/*
 * Posts a chat message to a channel. SendRequest shortens the text, stores the message type as a
 * byte together with the channel id, and passes the Handler to the Rc. OnStart changes nothing
 * locally.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_ChatMessage : MMO.Common.Operations.Cl2Rc_ChatMessage
{
	public static Cl2Rc_ChatMessage.Handler SendRequest( Rc rc,  
		int iChannelId, EChatMessageType eType, string message, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		// Longer texts are cut to their first 250 characters, so a 300-character message is sent
		// as characters 0 to 249. Shorter ones pass unchanged.
		if ( message.Length > 250 )
			message = message.Substring(0,250);
		
		var handler= new Cl2Rc_ChatMessage.Handler(rc);
		
		// fill in request data
		handler.Request.m_type = (byte)eType;
		handler.Request.m_iChannelId = iChannelId;
		handler.Request.m_message = message;
		
		// execute operation
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_ChatMessage, handler, callback );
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
