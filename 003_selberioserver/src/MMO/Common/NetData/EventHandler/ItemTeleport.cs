using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Телепортировать объект
  /// </summary>
  public class ItemTeleport : Data
  {
    /// <summary>
    /// Id физического объекта 
    /// </summary>
    public int m_itemId;
    /// <summary>
    /// Тип 
    /// </summary>
    public byte m_itemType;
    /// <summary>
    /// Новая позиция
    /// </summary>
    public float m_fTargetX;
    public float m_fTargetY;
    public float m_fTargetZ;
    /// <summary>
    /// Новое вращение
    /// </summary>
    public float m_fRotation;

    public override EDataType Type
    {
      get { return EDataType.ItemTeleport; }
    }

    /// <summary>
    /// Type 0, id -1, and position and rotation all zero.
    /// </summary>
    public ItemTeleport()
      : this(0, -1, 0f, 0f, 0f, 0f)
    {
    }

    /// <summary>
    /// Type comes before id, as in the other item packets.
    /// </summary>
    public ItemTeleport(byte itemType, int itemId, float x, float y, float z, float fRotate)
    {
      m_itemId = itemId;
      m_itemType = itemType;
      m_fTargetX = x;
      m_fTargetY = y;
      m_fTargetZ = z;
      m_fRotation = fRotate;
    }
  }
}
