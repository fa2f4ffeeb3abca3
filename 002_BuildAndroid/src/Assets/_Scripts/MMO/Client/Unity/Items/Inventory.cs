/*
 * Provides a client inventory that creates client-side slots through CreateSlot. It keeps a
 * reference to the owning avatar so that those slots can build weapons for that owner.
 */
using System.Collections.Generic;
using MMO.Common;

namespace MMO.Client.Unity.Items
{
    public class Inventory : MMO.Common.Inventory
    {
        public AvatarItem Owner { get; private set; }

        public MMO.Client.Unity.Weapon.BaseWeapon[] WeaponsBySlots
        {
            get
            {
                // The array follows the order in which Slots enumerates, which need not match slot
                // ids. A slot with no weapon gives a null entry, so slots 0 and 2 with only slot 2
                // armed give one null and one weapon.
                MMO.Client.Unity.Weapon.BaseWeapon[] weapons = new MMO.Client.Unity.Weapon.BaseWeapon[Slots.Count];
                int index = 0;
                foreach (KeyValuePair<int, MMO.Common.InventorySlot> pair in Slots)
                {
                    // Slots are expected to be this namespace's InventorySlot, which CreateSlot
                    // below produces.
                    var slot = pair.Value as InventorySlot;
                    weapons[index] = slot.Weapon;
                    index++;
                }

                return weapons;
            }
        }

        public Inventory(AvatarItem owner)
        {
            Owner = owner;
        }

        protected override MMO.Common.InventorySlot CreateSlot(int slotId)
        {
            return new InventorySlot(this);
        }
    }
}
