/*
 * Tells the game server through NetGame which weapon id becomes active. The handler keeps the
 * NetGame it was created with. OnStart accepts the reply without reading it, so any reaction to
 * the switch is left to the callback or other code.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;
using UnityEngine;


namespace MMO.Client.Unity.Operations
{
  public class Cl2Sv_ChangeActiveWeapon : MMO.Common.Operations.Cl2Sv_ChangeActiveWeapon
  {
    //--------------------------------------------------------------------
    public static Handler SendRequest ( NetGame game, int weaponId, Action<IOperationHandler, EOpRet> callback = null )
    {
      Handler handler = new Handler( game );
      handler.Request.m_weaponId = weaponId;
      // The request is fully filled before RequestOperation receives the handler.
      game.RequestOperation ( EType.Cl2Sv_ChangeActiveWeapon, handler, callback );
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
