/*
 * Enters the game world with an account id and token, plus parachute and hat ids, and turns the
 * answer into the local player. OnStart builds a MyItem avatar from the returned item id and
 * equipment. It places the avatar at the returned position and rotation, then hands it to
 * NetGame.SpawnLocalPlayer.
 */
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Items;

namespace MMO.Client.Unity.Operations
{
public class EnterToWorld : MMO.Common.Operations.EnterToWorld
{
	public static EnterToWorld.Handler SendRequest( NetGame game, int iAccountId, string strToken, int parachuteId, int hatId, System.Action<IOperationHandler, EOpRet> callback = null)
	{
		var handler = new EnterToWorld.Handler(game);
		handler.Request.m_iAccountId = iAccountId;
		handler.Request.m_strToken = strToken;
		handler.Request.m_parachuteId = parachuteId;
		handler.Request.m_hatId = hatId;
		
		game.RequestOperation( MMO.Common.Operations.EType.EnterToWorld, handler, callback );
		
		return handler;
	}
	
	
	public class Handler : MMO.Common.Operations.ClBaseOperationHandler<Request,Response>
	{
		public Handler( NetGame game ) : base(new Request(),new Response())
		{
			m_game = game;
		}
		
		public override EOpRet OnStart ()
		{
			MyItem avatar = new MyItem(Response.m_itemId, EItemType.Avatar, m_game, Response.m_equip);
			// Teleport runs before SpawnLocalPlayer, so the avatar is already at the server's
			// position and rotation when it is spawned.
			avatar.Teleport(new Vector3(Response.m_fPositionX, Response.m_fPositionY, Response.m_fPositionZ), Response.m_rotate);
			m_game.SpawnLocalPlayer(avatar);
			return EOpRet.Success;
		}
				
		private NetGame m_game ;
	}

}

} // namespace
