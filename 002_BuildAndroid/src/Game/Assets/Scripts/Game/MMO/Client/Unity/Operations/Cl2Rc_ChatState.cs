/*
 * Reports a chat state for one channel to the server. SendRequest stores the channel id, the state
 * as a byte and the last message id, which is -1 when the caller gives none, then passes the
 * Handler to the Rc. OnStart changes no client state.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
public class Cl2Rc_ChatState : MMO.Common.Operations.Cl2Rc_ChatState
{
	public static Cl2Rc_ChatState.Handler SendRequest( Rc rc, int iChannelId, EChatSatet state, int iLastMsg = -1,
		System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler= new Cl2Rc_ChatState.Handler(rc);
		
		// fill in request data
		handler.Request.m_iChatChannelId = iChannelId;
		handler.Request.m_state = (byte)state;
		handler.Request.m_iMessageId = iLastMsg;
		
		// execute operation
		rc.RequestOperation( MMO.Common.Operations.EType.Cl2Rc_ChatState, handler, callback );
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
