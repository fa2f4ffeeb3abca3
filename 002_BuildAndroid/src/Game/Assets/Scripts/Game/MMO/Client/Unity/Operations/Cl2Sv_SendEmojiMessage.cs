/*
 * Sends the game server one emoji string. The handler discards the NetGame it receives and adds no
 * response handling, so the answer is seen only through the callback or the returned handler.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
public class Cl2Sv_SendEmojiMessage : MMO.Common.Operations.Cl2Sv_SendEmojiMessage
{
	public static Cl2Sv_SendEmojiMessage.Handler SendRequest( NetGame game, string emoji, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Sv_SendEmojiMessage.Handler(game);
		handler.Request.m_emoji = emoji;

		game.RequestOperation( MMO.Common.Operations.EType.Cl2Sv_SendEmojiMessage, handler, callback );
		return handler;
	}
	
	
	public class Handler : MMO.Common.Operations.ClBaseOperationHandler<Request,Response>
	{
		public Handler( NetGame game ) : base(new Request(),new Response())
		{
		}
	}

}

} // namespace
