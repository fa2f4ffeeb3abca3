/*
 * Reports a completed purchase to the Rc connection with its order id, signature and a hashed
 * token. On success it applies the server's resulting inventory and balances. The handler may add
 * a helmet item, adds or updates a heal item, and then overwrites Golds and Money. Items it
 * creates have zeroed upgrade fields and empty vehicle and custom item ids.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Common.Utils;
using MMO.Client.Unity.Reseption;


namespace MMO.Client.Unity.Operations
{
	public class Cl2Sv_BuyGolds : MMO.Common.Operations.Cl2Sv_BuyGolds
	{
    //--------------------------------------------------------------------
    public static Handler SendRequest ( Rc rc,
                                        string orderId,
                                        string signature,
                                        int iCount,
                                        bool bBuyGolds,
                                        Action<IOperationHandler, EOpRet> callback = null )
    {
      // The token is the hash of rc.Token with the count's decimal text appended, so a count of
      // 100 hashes the token followed by "100". The count is included even when bBuyGolds is
      // false.
      string token = MMO.Common.Utils.String.Hash( rc.Token + iCount.ToString() );

      Handler handler = new Handler( rc );
      handler.Request.m_strOrder = orderId;
      // The signature is sent in the transaction field.
      handler.Request.m_strTransaction = signature;
      handler.Request.m_strToken = token;

      // m_iGolds is set only for a gold purchase; otherwise it keeps whatever value the new
      // Request already holds.
      if (bBuyGolds)
      {
        handler.Request.m_iGolds = iCount;
      }

      rc.RequestOperation ( EType.Cl2Sv_BuyGolds, handler, callback );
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
        if ( Response.m_bSuccess )
        {
          // A helmet is added only for a positive instance id that is not already in Items, so a
          // repeated reply cannot add it twice. Its count is always 1.
          if ( Response.m_helmetInstanceId > 0 && m_rc.FindItem( Response.m_helmetInstanceId ) == null )
          {
            StaticData.item it = new StaticData.item();
            it.id                = new Sql2Cs.Variant< int >( Response.m_helmetInstanceId );
            it.vehicle_id        = new Sql2Cs.Variant< int >();
            it.custom_item_id    = new Sql2Cs.Variant< int >();
            it.upgrade_armor     = new Sql2Cs.Variant< int >( 0 );
            it.upgrade_engine    = new Sql2Cs.Variant< int >( 0 );
            it.upgrade_gun       = new Sql2Cs.Variant< int >( 0 );
            it.upgrade_tower     = new Sql2Cs.Variant< int >( 0 );
            it.upgrade_track     = new Sql2Cs.Variant< int >( 0 );
            it.weapon_id         = new Sql2Cs.Variant< int >( Response.m_helmetDbId );
            it.count             = new Sql2Cs.Variant< int >( 1 );
            m_rc.Items.Add( it );
          }

          // A zero or negative heal id skips this whole block.
          if ( Response.m_healInstanceId > 0 )
          {
            StaticData.item curItem = m_rc.FindItem( Response.m_healInstanceId );
            if ( null == curItem )
            {
              StaticData.item it = new StaticData.item();
              it.id                = new Sql2Cs.Variant< int >( Response.m_healInstanceId );
              it.vehicle_id        = new Sql2Cs.Variant< int >();
              it.custom_item_id    = new Sql2Cs.Variant< int >();
              it.upgrade_armor     = new Sql2Cs.Variant< int >( 0 );
              it.upgrade_engine    = new Sql2Cs.Variant< int >( 0 );
              it.upgrade_gun       = new Sql2Cs.Variant< int >( 0 );
              it.upgrade_tower     = new Sql2Cs.Variant< int >( 0 );
              it.upgrade_track     = new Sql2Cs.Variant< int >( 0 );
              it.weapon_id         = new Sql2Cs.Variant< int >( Response.m_healDbId );
              it.count             = new Sql2Cs.Variant< int >( Response.m_healCount );
              m_rc.Items.Add( it );
            }
            else
            {
              // The count is replaced, not increased, so an item holding 2 with a reply count of 5
              // ends up with 5.
              curItem.count.Value = Response.m_healCount;
            }
          }

          // Balances change only on a successful reply, after the items have been updated.
          m_rc.Golds = Response.m_iGolds;
          m_rc.Money = Response.m_iMoney;

        }


        return EOpRet.Success;
      }
		}
	}
}
