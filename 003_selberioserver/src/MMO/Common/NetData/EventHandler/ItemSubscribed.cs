/*
 * Event data describing one item for an interest area: ids, type, position, rotation, property
 * revision, replication snapshot and equipment keyed by int.
 */
using System;
using System.Collections.Generic;

namespace MMO.Common.NetData
{
  public class ItemSubscribed : Data
  {
    public int m_interestAreaId;
    public int m_itemId;
    public byte m_itemType;
    public float m_positionX;
    public float m_positionY;
    public float m_positionZ;
    public float m_rotation;
    public int m_propertiesRevision;
    public int m_avatarsItemId;
    public ItemReplicationSnapshot m_replication;
    public Dictionary<int, ItemEquipmentSlotInfo> m_equipment;

    public override EDataType Type
    {
      get { return EDataType.ItemSubscribed; }
    }

    /// <summary>
    /// Leaves every field at its default, so replication and equipment are null.
    /// </summary>
    public ItemSubscribed()
    {
    }

    /// <summary>
    /// Takes the item id before the interest area id, the reverse of ItemUnsubscribed's
    /// constructor.
    /// </summary>
    public ItemSubscribed(
      int itemId,
      int interestAreaId,
      byte itemType,
      float[] pos,
      float rot,
      int propRev,
      int avatarsItemId,
      ItemReplicationSnapshot replication,
      Dictionary<int, ItemEquipmentSlotInfo> equipment)
    {
      m_itemId = itemId;
      m_interestAreaId = interestAreaId;
      m_itemType = itemType;
      // pos must hold at least three floats, read as x, y, z; a shorter array throws
      // IndexOutOfRangeException.
      m_positionX = pos[0];
      m_positionY = pos[1];
      m_positionZ = pos[2];
      m_rotation = rot;
      m_propertiesRevision = propRev;
      m_avatarsItemId = avatarsItemId;
      m_replication = replication;
      m_equipment = equipment;
    }
  }
}
