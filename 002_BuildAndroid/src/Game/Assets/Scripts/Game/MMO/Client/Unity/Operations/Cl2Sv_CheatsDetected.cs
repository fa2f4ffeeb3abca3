/*
 * Reports to the game server through NetGame that a cheat of a given type was detected for an
 * item, with the position where it happened. The position is split into three floats and the type
 * is sent as a byte. The reply is accepted without being read.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;
using UnityEngine;


namespace MMO.Client.Unity.Operations
{
	public class Cl2Sv_CheatsDetected : MMO.Common.Operations.Cl2Sv_CheatsDetected
	{
    //--------------------------------------------------------------------
    public static Handler SendRequest ( NetGame game, int itemId, ECheatType eType, Vector3 vPos, Action<IOperationHandler, EOpRet> callback = null )
    {
      Handler handler = new Handler( game );
      handler.Request.m_itemId = itemId;
      handler.Request.m_cheatType = (byte)eType;
      handler.Request.m_fPosX = vPos.x;
      handler.Request.m_fPosY = vPos.y;
      handler.Request.m_fPosZ = vPos.z;
      // The optional callback is the only way the caller learns how the report was received.
      game.RequestOperation ( EType.Cl2Sv_CheatsDetected, handler, callback );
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
