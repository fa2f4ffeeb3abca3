/*
 * Sends a next-reward-info request with an empty request body to the Rc connection. The reply is
 * accepted without changing any client state.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;


namespace MMO.Client.Unity.Operations
{
  public class Cl2Rc_GetNextRewardInfo : MMO.Common.Operations.Cl2Rc_GetNextRewardInfo
  {
    //--------------------------------------------------------------------
    public static Handler SendRequest ( Rc rc,
                                        Action<IOperationHandler, EOpRet> callback = null )
    {
      Handler handler = new Handler( rc );
      // The handler is registered before it is returned, so the caller holds the same object that
      // the reply fills. The optional callback is passed on unchanged.
      rc.RequestOperation ( EType.Cl2Rc_GetNextRewardInfo, handler, callback );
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
        // No response field is read here, so any use of the reward data falls to the callback.
        return EOpRet.Success;
      }

    }
  }
}
