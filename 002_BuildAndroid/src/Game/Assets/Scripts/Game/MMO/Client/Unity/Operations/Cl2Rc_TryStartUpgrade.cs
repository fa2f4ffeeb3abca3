/*
 * Asks the Rc connection to start an upgrade on an item, or only to check its status, and mirrors
 * the result into client state. On an accepted reply the handler builds an ActiveUpgrade, stores
 * it in Rc.Instance.ActiveUpgrade and writes the level into the matching field as a negative
 * number. Cl2Rc_TryEndUpgrade later flips that number back with Math.Abs. Golds are refreshed from
 * every reply.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using StaticData.Upgrades;
using MMO.Client.Unity.Reseption;


namespace MMO.Client.Unity.Operations
{
	public class Cl2Rc_TryStartUpgrade : MMO.Common.Operations.Cl2Rc_TryStartUpgrade
	{
    //--------------------------------------------------------------------
    public static Handler SendRequest ( Rc rc,
                                        EUpgradeType eType,
                                        int itemId,
                                        bool checkStatusOnly,
                                        Action<IOperationHandler, EOpRet> callback = null )
    {
      Handler handler = new Handler( rc );
      handler.Request.m_upgrateType     = (byte) eType;
      handler.Request.m_itemId          = itemId;
      handler.Request.m_checkStatusOnly = checkStatusOnly;

      rc.RequestOperation ( EType.Cl2Rc_TryStartUpgrade, handler, callback );

      return handler;
    }
    //--------------------------------------------------------------------
    public static Handler SendRequest ( Rc rc,
                                        EWeaponUpgradeType eType,
                                        int itemId,
                                        bool checkStatusOnly,
                                        Action<IOperationHandler, EOpRet> callback = null )
    {
      // Casting through byte keeps the weapon upgrade's number: a value of 2 arrives as the
      // EUpgradeType whose value is 2, whatever its name.
      return SendRequest( rc,
                          (EUpgradeType)(byte)(eType), 
                          itemId, 
                          checkStatusOnly, 
                          callback );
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
        // Golds are set before the error code is checked, so they follow the server even when the
        // upgrade is refused.
        Rc.Instance.Golds = Response.m_golds;

        // Success always applies the reply. UPGRADE_REQEST_STATUS applies it only for a
        // status-only request, so a status check still rebuilds ActiveUpgrade, while the same code
        // on a real start request changes nothing.
        if ( Response.m_iErrorCode == (int) ReturnCode.Success || 
             ( Response.m_iErrorCode == (int) ReturnCode.UPGRADE_REQEST_STATUS && Request.m_checkStatusOnly )  )
        {
          foreach ( var item in Rc.Instance.Items )
          {
            // The item is matched by the id in the response, not the requested id. If no item
            // matches, ActiveUpgrade keeps its previous value.
            if ( item.id.Value == Response.m_itemId )
            {
              ActiveUpgrade au = new ActiveUpgrade();
              au.ItemId       = item.id.Value;
              au.VehicleId    = item.vehicle_id.Value;
              au.UpgradeType  = (EUpgradeType)Response.m_upgradeType;
              au.TimeDiff     = Response.m_upgradeTimeSec;
              au.Level        = Response.m_upgradeLevel;
              // Time.time at arrival is stored next to TimeDiff, so later code can tell how long
              // ago the server's timing was received.
              au.ResponceTime = UnityEngine.Time.time;


              // The minus sign marks a field as upgrading, so level 4 is stored as -4. An upgrade
              // type outside these five cases leaves every field untouched but still sets
              // ActiveUpgrade.
              switch ( au.UpgradeType )
              {
              case EUpgradeType.Armor: 
                item.upgrade_armor.Value = -Response.m_upgradeLevel;
                break;

              case EUpgradeType.Cannon: 
                item.upgrade_gun.Value = -Response.m_upgradeLevel;
                break;

              case EUpgradeType.Engine: 
                item.upgrade_engine.Value = -Response.m_upgradeLevel;
                break;

              case EUpgradeType.Tower: 
                item.upgrade_tower.Value = -Response.m_upgradeLevel;
                break;

              case EUpgradeType.Track: 
                item.upgrade_track.Value = -Response.m_upgradeLevel;
                break;
              }


              Rc.Instance.ActiveUpgrade = au;
              break;
            }
          }
        }


        return EOpRet.Success;
      }

    }     
	}
}
