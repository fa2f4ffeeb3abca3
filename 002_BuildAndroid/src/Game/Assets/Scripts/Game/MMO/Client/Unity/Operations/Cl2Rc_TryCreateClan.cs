/*
 * Asks the Rc connection to create a clan with a full name and a short name. SendRequest fills the
 * Request before RequestOperation is called. OnStart reports success without reading the response,
 * so any reaction to the result is left to the callback.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;


namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_TryCreateClan : MMO.Common.Operations.Cl2Rc_TryCreateClan
	{
    //--------------------------------------------------------------------
    public static Handler SendRequest ( Rc rc, 
                                        string name,
                                        string shortName,
                                        Action<IOperationHandler, EOpRet> callback = null )
    {
      Handler handler = new Handler( rc );
      // Both names are stored exactly as given, with no null, empty or length checks on this side.
      handler.Request.m_name = name;
      handler.Request.m_shortName = shortName;
      rc.RequestOperation ( EType.Cl2Rc_TryCreateClan, handler, callback );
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
