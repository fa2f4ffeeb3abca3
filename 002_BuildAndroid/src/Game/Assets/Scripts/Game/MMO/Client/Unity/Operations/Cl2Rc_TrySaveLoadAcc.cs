/*
 * Sends a save or load account-sync request for a social id to the Rc connection. When the server
 * reports no error, the other accounts it returns go to the Rc OnReciveOtherAcc listener. The
 * response map is first copied key by key into a fresh Dictionary.
 */
using System;
using System.Collections.Generic;
using MMO.Common;
using MMO.Common.Operations;
using StaticData.Upgrades;
using MMO.Client.Unity.Reseption;


namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_TrySaveLoadAcc : MMO.Common.Operations.Cl2Rc_TrySaveLoadAcc
  {
    //--------------------------------------------------------------------
    public static Handler SendRequest ( Rc rc,
                                        EAccSynchType type,
                                        string socialId,
                                        Action<IOperationHandler, EOpRet> callback = null )
    {
      Handler handler = new Handler( rc );
      handler.Request.m_account = socialId;
      handler.Request.m_type = (byte) type;
       
      rc.RequestOperation( EType.Cl2Rc_TrySaveLoadAcc, handler, callback );

      return handler;
    }
    //--------------------------------------------------------------------

    public class Handler : ClBaseOperationHandler< Request, Response >
    {
      private Rc m_rc;

      public Handler ( Rc rc ) : base( new Request(), new Response() ) 
      {
        m_rc = rc;
      } 

      override public EOpRet OnStart()
      {
        if ( Response.m_error == 0 )
        {
          // The listener gets a new dictionary rather than the response's own collection. The keys
          // come from a single map, so Add never meets a duplicate.
          Dictionary<string, string> otherAccounts = new Dictionary<string, string>();
          foreach ( string socialId in Response.m_otherAccounts.Keys )
          {
            otherAccounts.Add( socialId, Response.m_otherAccounts[ socialId ] );
          }

          // With no listener attached the copy is dropped. With a nonzero m_error nothing is
          // raised at all, and either way the operation reports success.
          if ( m_rc.OnReciveOtherAcc != null )
            m_rc.OnReciveOtherAcc( otherAccounts );
        }
       

        return EOpRet.Success;
      }

    }     
	}
}
