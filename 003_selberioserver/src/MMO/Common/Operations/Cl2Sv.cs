/*
 * Declares the payloads of several operations. Each class subclasses BaseOperation and names its
 * EType through OpType. Each also nests a Request and a Response, both OperationData, that hold
 * the fields sent each way; some responses have no fields.
 */
using System;
using System.Collections.Generic;

namespace MMO.Common.Operations
{
  public class Cl2Sv_SendGameRulesEvent : BaseOperation
  {
    public override EType OpType
    {
      get { return EType.Cl2Sv_SendGameRulesEvent; }
    }

    public class Request : OperationData
    {
      public int m_eventId;
      /// <summary>
      /// Free-form string parameters for the event named by m_eventId.
      /// </summary>
      public Dictionary<string, string> m_params;
    }

    public class Response : OperationData
    {
      public bool m_success;
    }
  }

  public class Cl2Rc_ConsumeWeapon : BaseOperation
  {
    public override EType OpType
    {
      get { return EType.Cl2Rc_ConsumeWeapon; }
    }

    public class Request : OperationData
    {
      public int m_weaponId;
    }

    public class Response : OperationData
    {
      public bool m_success;

      public int m_weaponId;
      public int m_count;
    }
  }
  public class TryAttack : BaseOperation
  {
    public override EType OpType
    {
      get { return EType.TryAttack; }
    }

    public class Request : OperationData
    {
      public int m_itemId;
      public byte m_itemType;
      /// <summary>
      /// Spawn position and direction travel as six separate floats rather than as vector types.
      /// </summary>
      public float m_fSpawnPosX;
      public float m_fSpawnPosY;
      public float m_fSpawnPosZ;
      public float m_fSpawnDirX;
      public float m_fSpawnDirY;
      public float m_fSpawnDirZ;
      /// <summary>
      /// Weapon and slot ids are UInt16 here, so only 0 to 65535 fit. TryPickUp uses an int for its
      /// weapon item id and UInt16 for its slot.
      /// </summary>
      public UInt16 m_iWeaponId;

      public UInt16 m_iSlotId;

      public int m_itemTargetId;
		
      public byte m_chunkId;
    }

    public class Response : OperationData
    {
      public bool m_bSuccess;
      public Int16 m_bulletsCount;
      /// <summary>
      /// Bullet counts are Int16, so they range from -32768 to 32767.
      /// </summary>
      public Int16 m_storateBulletsCount;
    }
  }

  public class Sv2Rc_BalansingStateChange : BaseOperation
  {
    public override EType OpType
    {
      get { return EType.Sv2Rc_BalansingStateChange; }
    }

    public class Request : OperationData
    {
      /// <summary>
      /// A single byte state for the game named by m_gameToken.
      /// </summary>
      public byte m_newState;
      public string m_gameToken;
    }

    /// <summary>
    /// Carries no fields beyond OperationData, like the other empty responses in this file.
    /// </summary>
    public class Response : OperationData
    {
    }
  }

  public class Sv2Rc_GameEnd : BaseOperation
  {
    public override EType OpType
    {
      get { return EType.Sv2Rc_GameEnd; }
    }

    public class Request : OperationData
    {
      public string m_gameToken;
    }

    public class Response : OperationData
    {
    }
  }

  public class Sv2Rc_GameResult : BaseOperation
  {
    public override EType OpType
    {
      get { return EType.Sv2Rc_GameResult; }
    }

    public class Request : OperationData
    {
      public string m_gameToken;
      /// <summary>
      /// Embeds the same GameEnd class used as event data, so changing GameEnd's fields changes
      /// this request too.
      /// </summary>
      public NetData.GameEnd m_gameEnd;
    }

    public class Response : OperationData
    {
    }
  }

  public class TryBuyVehicle : BaseOperation
  {
    public override EType OpType
    {
      get { return EType.TryBuyVehicle; }
    }

    public class Request : OperationData
    {
      /// <summary>
      /// Purchase inputs: a vehicle id and three strings for order, transaction and sale token.
      /// </summary>
      public int m_iVehicleId;
      public string m_strOrder;
      public string m_strTransaction;
      public string m_strSaleToken;
    }

    public class Response : OperationData
    {
      public bool m_bSuccess;
      /// <summary>
      /// The response returns gold, money and an item id together with the vehicle id.
      /// </summary>
      public int m_iGolds;
      public int m_iMoney;
      public int m_iItemId;
      public int m_iVehicleId;
    }
  }

  public class Cl2Rc_TryCreateClan : BaseOperation
  {
    public override EType OpType
    {
      get { return EType.Cl2Rc_TryCreateClan; }
    }

    public class Request : OperationData
    {
      public string m_name;
      public string m_shortName;
    }

    /// <summary>
    /// Byte-backed with implicit values from OK = 0 through USER_NOT_VIP = 6, the same width as
    /// Response.m_retCode.
    /// </summary>
    public enum ErrCode : byte
    {
      OK,
      UNKNOWN_ERR,
      INVALID_NAME,
      INVALID_SHORT_NAME,
      DUBLICATE_NAME,
      DUBLICATE_SHORT_NAME,
      USER_NOT_VIP
    }

    public class Response : OperationData
    {
      /// <summary>
      /// A byte, so any ErrCode value fits after a cast.
      /// </summary>
      public byte m_retCode;
      public int m_clanId;
    }
  }
    public class TryPickUp : BaseOperation
    {
        public override EType OpType
        {
            get { return EType.TryPickUp; }
        }

        public class Request : OperationData
        {
            public int m_itemId;
            public byte m_itemType;
 
            public int m_weaponItemId;

            /// <summary>
            /// UInt16, matching TryAttack.Request.m_iSlotId.
            /// </summary>
            public UInt16 m_weaponSlotId;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
        }
   }
}
