/*
 * Sends the game server a jump request with no fields. The handler ignores the NetGame it gets and
 * adds no response handling, leaving any follow-up to the callback.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
public class Cl2Sv_Jump : MMO.Common.Operations.Cl2Sv_Jump
{
	public static Cl2Sv_Jump.Handler SendRequest( NetGame game, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Cl2Sv_Jump.Handler(game);

		game.RequestOperation( MMO.Common.Operations.EType.Cl2Sv_Jump, handler, callback );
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
