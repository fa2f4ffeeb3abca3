/*
 * Event data for a weapon state change on an item, with the slot and the state each held in one
 * byte.
 */
using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Смена состояния оружия
  /// </summary>
  public class ItemWeaponChangeState : Data
  {
    public int m_itemId;
    public byte m_slot;
    public byte m_state;
    public override EDataType Type
    {
      get { return EDataType.ItemWeaponChangeState; }
    }

    /// <summary>
    /// Fields stay zero when the object is built this way.
    /// </summary>
    public ItemWeaponChangeState()
    {
    }

    public ItemWeaponChangeState(int itemId, byte slot, byte state)
    {
      m_itemId = itemId;
      m_slot = slot;
      m_state = state;
    }
  }
}
