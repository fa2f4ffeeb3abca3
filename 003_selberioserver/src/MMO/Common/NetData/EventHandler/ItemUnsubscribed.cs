/*
 * Event data naming an interest area and an item by id and type.
 */
using System;

namespace MMO.Common.NetData
{
  public class ItemUnsubscribed : Data
  {
    public int m_interestAreaId;
    public int m_itemId;
    public byte m_itemType;

    public override EDataType Type
    {
      get { return EDataType.ItemUnsubscribed; }
    }

    public ItemUnsubscribed()
    {
    }

    /// <summary>
    /// Takes the interest area id first, unlike ItemSubscribed.
    /// </summary>
    public ItemUnsubscribed(int interestAreaId, int itemId, byte itemType)
    {
      m_interestAreaId = interestAreaId;
      m_itemId = itemId;
      m_itemType = itemType;
    }
  }
}
