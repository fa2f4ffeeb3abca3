/*
 * Sends the game server a move power, a rotation power and a position. The Unity Vector3 is copied
 * component by component into the shared Mathv.Vec3 type. The handler discards the NetGame and
 * adds no response handling.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
public class Move : MMO.Common.Operations.Move
{
	public static Move.Handler SendRequest( NetGame game, float movePower, float rotatePower, Vector3 pos, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new Move.Handler(game);
		handler.Request.MovePower = movePower;
		handler.Request.RotationPower = rotatePower;
		handler.Request.m_pos = new MMO.Common.Mathv.Vec3(pos.x, pos.y, pos.z);

		game.RequestOperation( MMO.Common.Operations.EType.Move, handler, callback );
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
