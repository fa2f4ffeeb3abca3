/*
 * Event data naming an item, a slot number and the ItemEquipmentSlotInfo now in that slot.
 */
using System;

namespace MMO.Common.NetData
{
  public class ItemChangeWeaponInSlot : Data
  {
    public int m_itemId;
    public int m_slot;
    public ItemEquipmentSlotInfo m_value;

    public override EDataType Type
    {
      get { return EDataType.ItemChangeWeaponInSlot; }
    }

    /// <summary>
    /// Kept parameterless so EventDataReader's static constructor can create it.
    /// </summary>
    public ItemChangeWeaponInSlot()
    {
    }

    public ItemChangeWeaponInSlot(int itemId, int slot, ItemEquipmentSlotInfo value)
    {
      m_itemId = itemId;
      m_slot = slot;
      m_value = value;
    }

  }
}
