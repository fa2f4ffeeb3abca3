/*
 * Reports measured pings for each game server name to the Rc connection. The caller's map goes
 * into the request as is, and the reply is accepted without being read.
 */
using System;
using System.Collections.Generic;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;


namespace MMO.Client.Unity.Operations
{
  public class Cl2Rc_UpdateGameServersInfo : MMO.Common.Operations.Cl2Rc_UpdateGameServersInfo
	{
    //--------------------------------------------------------------------
    public static Handler SendRequest ( Rc rc,
                                        Dictionary <string, int> serverName2Ping,
                                        Action<IOperationHandler, EOpRet> callback = null )
    {
      Handler handler = new Handler( rc );
      // The request holds the same dictionary instance, not a copy, so later changes the caller
      // makes to it are visible through the request.
      handler.Request.m_serversInfo = serverName2Ping;
      rc.RequestOperation ( EType.Cl2Rc_UpdateGameServersInfo, handler, callback );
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
        return EOpRet.Success;
      }

    }     
	}
}
