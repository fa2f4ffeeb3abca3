/*
 * Sends the game server a new state for a weapon in a given slot through NetGame. The state enum
 * is sent as a byte, and the reply is accepted without being read.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;
using UnityEngine;


namespace MMO.Client.Unity.Operations
{
  public class Cl2Sv_ChangeWeaponState : MMO.Common.Operations.Cl2Sv_ChangeWeaponState
  {
    //--------------------------------------------------------------------
    public static Handler SendRequest ( NetGame game, int weaponId, byte slotId, EWeaponState state, Action<IOperationHandler, EOpRet> callback = null )
    {
      Handler handler = new Handler( game );
      handler.Request.m_weaponId = weaponId;
      handler.Request.m_slotId = slotId;
      // Only the numeric value of EWeaponState travels, so its values must fit in a byte and match
      // the server's numbering.
      handler.Request.m_state = (byte)state;
      game.RequestOperation ( EType.Cl2Sv_ChangeWeaponState, handler, callback );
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
