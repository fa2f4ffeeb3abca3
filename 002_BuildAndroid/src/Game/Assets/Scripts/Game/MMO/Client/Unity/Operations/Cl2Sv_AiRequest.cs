/*
 * Sends an AI request of a given type for an item to the game server through NetGame, carrying a
 * source position and a target point. Each Vector3 is split into three float fields, and the reply
 * is accepted without being read.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;
using UnityEngine;


namespace MMO.Client.Unity.Operations
{
	public class Cl2Sv_AiRequest : MMO.Common.Operations.Cl2Sv_AiRequest
	{
    //--------------------------------------------------------------------
    public static Handler SendRequest ( NetGame game, int itemId, EAiReqType type, Vector3 vFrom, Vector3 vPoint, Action<IOperationHandler, EOpRet> callback = null )
    {
      Handler handler = new Handler( game );
      handler.Request.m_itemId = itemId;
      handler.Request.m_type = (byte)type;
      // The parameters come in from-then-point order, but the target point fills m_x, m_y and m_z
      // while the source fills the m_from fields. Swapping the arguments therefore swaps their
      // roles.
      handler.Request.m_x = vPoint.x;
      handler.Request.m_y = vPoint.y;
      handler.Request.m_z = vPoint.z;
      handler.Request.m_fromX = vFrom.x;
      handler.Request.m_fromY = vFrom.y;
      handler.Request.m_fromZ = vFrom.z;

      game.RequestOperation ( EType.Cl2Sv_AiRequest, handler, callback );
      return handler;
    }
    //--------------------------------------------------------------------

		public class Handler : ClBaseOperationHandler< Request, Response >
		{
      private NetGame m_game;

      public Handler ( NetGame game ) : base( new Request(), new Response() )
      {
        m_game = game;
      } 

      override public EOpRet OnStart()
      {
        return EOpRet.Success;
      }
		}
	}
}
