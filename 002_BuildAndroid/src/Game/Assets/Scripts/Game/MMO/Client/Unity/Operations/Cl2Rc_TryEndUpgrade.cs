/*
 * Asks the Rc connection to finish an item upgrade, optionally paying with money, and on success
 * clears the in-progress marker left by Cl2Rc_TryStartUpgrade. That handler records
 * Rc.Instance.ActiveUpgrade and stores the item's upgrade level as a negative number. This handler
 * finds the item by ActiveUpgrade.ItemId, turns its upgrade fields positive again and drops
 * ActiveUpgrade.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using StaticData.Upgrades;
using MMO.Client.Unity.Reseption;


namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_TryEndUpgrade : MMO.Common.Operations.Cl2Rc_TryEndUpgrade
	{
    //--------------------------------------------------------------------
    public static Handler SendRequest ( Rc rc,
                                        EUpgradeType eType,
                                        int iItemId,
                                        bool bUseMoney,
                                        Action<IOperationHandler, EOpRet> callback = null )
    {
      Handler handler = new Handler( rc );
      // The enum travels as a byte, so only its numeric value reaches the server.
      handler.Request.m_upgrateType = (byte) eType;
      handler.Request.m_itemId = iItemId;
      handler.Request.m_useMoney = bUseMoney;
      rc.RequestOperation ( EType.Cl2Rc_TryEndUpgrade, handler, callback );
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
        // Money is taken from the response before the return code is checked, so it is refreshed
        // on failure too.
        Rc.Instance.Money = Response.m_money;
        if ( Response.m_retCode == (int) ReturnCode.Success )
        {
          foreach ( var item in Rc.Instance.Items )
          {
            // This relies on Rc.Instance.ActiveUpgrade being set. The match uses the stored
            // upgrade's item id, not an id from this response.
            if ( item.id.Value == Rc.Instance.ActiveUpgrade.ItemId )
            {
              // Math.Abs is applied to all five fields. A level of -3 written while upgrading
              // becomes 3, and fields that are already positive stay as they are.
              item.upgrade_armor.Value   = Math.Abs( item.upgrade_armor.Value );
              item.upgrade_engine.Value  = Math.Abs( item.upgrade_engine.Value );
              item.upgrade_gun.Value     = Math.Abs( item.upgrade_gun.Value );
              item.upgrade_tower.Value   = Math.Abs( item.upgrade_tower.Value );
              item.upgrade_track.Value   = Math.Abs( item.upgrade_track.Value ); 
              break;
              }
            }

          // ActiveUpgrade is cleared after the loop even when no item matched.
          Rc.Instance.ActiveUpgrade = null;

          return EOpRet.Success;
          }


        else
          return EOpRet.Success;
      }

    }     
	}
}
