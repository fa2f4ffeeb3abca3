/*
 * Keeps equipment slots keyed by slot id. Each slot links back to its inventory and holds at most
 * one slot info. Subclasses supply their own slot type by overriding CreateSlot, which TryAddSlot
 * calls.
 */
using System.Collections.Generic;

namespace MMO.Common
{
    // The equipment slots of an item, by slot id
    public class Inventory
    {
        public Dictionary<int, InventorySlot> Slots { get; private set; }

        public Inventory()
        {
            Slots = new Dictionary<int, InventorySlot>();
        }

        protected virtual InventorySlot CreateSlot(int slotId)
        {
            return new InventorySlot(this);
        }

        public bool TryAddSlot(int slotId)
        {
            // Adding an existing id returns false and keeps the slot already there.
            if (Slots.ContainsKey(slotId))
                return false;
            Slots.Add(slotId, CreateSlot(slotId));
            return true;
        }

        public InventorySlot GetSlot(int slotId)
        {
            InventorySlot slot;
            // An unknown slot id gives null.
            Slots.TryGetValue(slotId, out slot);
            return slot;
        }
    }

    // One equipment slot and the weapon in it
    public class InventorySlot
    {
        public Inventory Owner { get; private set; }
        public ItemEquipmentSlotInfo Value { get; private set; }

        public InventorySlot(Inventory owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// This is virtual so subclasses can act on a change. Value stays null until the first
        /// call.
        /// </summary>
        public virtual void SetValue(ItemEquipmentSlotInfo value)
        {
            Value = value;
        }
    }
}
