/*
 * Event data for an item's movement: id, type, requested velocity, rotation and a Vec3 position;
 * the default gives item type 0 and id -1.
 */
using System;
using MMO.Common.Mathv;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Физический объект перемещен
  /// </summary>
  public class ItemMoved : Data
  {
    /// <summary>
    /// Id физического объекта 
    /// </summary>
    public int m_itemId;
    public byte m_itemType;
    /// <summary>
    /// Нужная скорость
    /// </summary>
    public sbyte m_requestVel;
    public float m_rotation;
    public Vec3 m_position;

    public override EDataType Type
    {
      get { return EDataType.ItemMoved; }
    }

    public ItemMoved()
      : this(0, -1, 0f, new Vec3(), 0f)
    {
    }

    public ItemMoved(byte itemType, int itemId, float reqVel, Vec3 pos, float rotation)
    {
      m_itemId = itemId;
      m_itemType = itemType;
      // The float velocity is not kept as a float; the field holds the sbyte that Flt.PackSByte
      // returns for it.
      m_requestVel = Flt.PackSByte(reqVel);
      m_rotation = rotation;
      m_position = pos;
    }
  }
}
