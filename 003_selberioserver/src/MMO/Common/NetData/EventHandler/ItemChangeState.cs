using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Состояние физического объекта в регионе изменилось
  /// </summary>
  public class ItemChangeState : Data
  {
    /// <summary>
    /// Id физического объекта 
    /// </summary>
    public int m_itemId;
    public byte m_itemType;
    /// <summary>
    /// Новое состояние
    /// </summary>
    public int m_iNewState;
    /// <summary>
    /// Старое состояние
    /// </summary>
    public int m_iOldState;

    public override EDataType Type
    {
      get { return EDataType.ItemChangeState; }
    }

    /// <summary>
    /// Needed by the id scan in EventDataReader. Every field stays zero.
    /// </summary>
    public ItemChangeState()
    {
    }

    /// <summary>
    /// Both states are kept, so the receiver sees the transition and not just the end value.
    /// </summary>
    public ItemChangeState(int itemId, byte itemType, int iNewState, int iOldState)
    {
      m_itemId = itemId;
      m_itemType =itemType;
      m_iNewState = iNewState;
      m_iOldState = iOldState;
    }
  }
}
