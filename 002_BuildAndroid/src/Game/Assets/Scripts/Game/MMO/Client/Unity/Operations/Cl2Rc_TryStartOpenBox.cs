/*
 * Asks the Rc connection to start opening the box in one slot and keeps the client's box slots in
 * line with the server. A reply is applied by passing its state to BoxSlots.SetRcState. A failure
 * triggers a fresh load of the slots instead.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using StaticData.Upgrades;
using MMO.Client.Unity.Reseption;


namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_TryStartOpenBox : MMO.Common.Operations.Cl2Rc_TryStartOpenBox
	{
    //--------------------------------------------------------------------
    public static Handler SendRequest ( Rc rc,
                                        int slotIndex,
                                        Action<IOperationHandler, EOpRet> callback = null )
    {
      Handler handler = new Handler( rc );
      handler.Request.m_boxSlotIndex = slotIndex;
      rc.RequestOperation ( EType.Cl2Rc_TryStartOpenBox, handler, callback );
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
        m_rc.BoxSlots.SetRcState( Response.m_state );

        return EOpRet.Success;
      }

      public override void OnFauled( ReturnCode code )
      {
        // Slot data is reloaded with no completion callback before the base failure handling runs,
        // so local slots are rebuilt from the server rather than left as they were.
        m_rc.BoxSlots.LoadAsynch( null );
        base.OnFauled( code );
      }

    }     
	}
}
