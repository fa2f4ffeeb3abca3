/*
 * Event data giving an item and the world point it should face, as three floats.
 */
using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Смотреть в точку
  /// </summary>
  public class ItemLookToPoint : Data
  {
    /// <summary>
    /// Id физического объекта 
    /// </summary>
    public int m_itemId;
    public byte m_itemType;
    /// <summary>
    /// Новая позиция
    /// </summary>
    public float m_fTargetX;
    public float m_fTargetY;
    public float m_fTargetZ;

    public override EDataType Type
    {
      get { return EDataType.ItemLookToPoint; }
    }

    /// <summary>
    /// Type comes first, so the default gives item type 0, item id -1 and target point (0, 0, 0).
    /// </summary>
    public ItemLookToPoint()
      : this(0, -1, 0f, 0f, 0f)
    {
    }

    public ItemLookToPoint(byte itemType, int itemId, float x, float y, float z)
    {
      m_itemId = itemId;
      m_itemType = itemType;
      m_fTargetX = x;
      m_fTargetY = y;
      m_fTargetZ = z;
    }
  }
}
