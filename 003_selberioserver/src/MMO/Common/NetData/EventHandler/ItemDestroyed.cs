using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Физический объект уничтожен в регионе
  /// </summary>
  public class ItemDestroyed : Data
  {
    /// <summary>
    /// Id физического объекта
    /// </summary>
    public int m_itemId;
    /// <summary>
    /// Тип объекта
    /// </summary>
    public byte m_itemType;

    public override EDataType Type
    {
      get { return EDataType.ItemDestroyed; }
    }

    /// <summary>
    /// The default gives id -1 and type 0.
    /// </summary>
    public ItemDestroyed()
      : this(-1, 0)
    {
    }

    public ItemDestroyed(int id, byte type)
    {
      m_itemId = id;
      m_itemType = type;
    }
  }
}
