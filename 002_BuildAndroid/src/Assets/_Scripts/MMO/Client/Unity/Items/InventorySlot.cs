/*
 * Rebuilds the slot's client weapon object from the equipment info each time the slot's value is
 * set. It then passes the value on to the base slot.
 */
using MMO.Common;

namespace MMO.Client.Unity.Items
{
    public class InventorySlot : MMO.Common.InventorySlot
    {
        public MMO.Client.Unity.Weapon.BaseWeapon Weapon { get; private set; }

        public InventorySlot(MMO.Common.Inventory owner):base(owner)
	    {
	    }

        public override void SetValue(ItemEquipmentSlotInfo value)
        {
            if (value != null)
            {
                // A weapon id of 0 or below means the slot is empty. Any positive id creates a new
                // BaseWeapon whose ammo counts come from this value.
                if (value.m_weaponId <= 0)
                    Weapon = null;
                else
                    Weapon = new MMO.Client.Unity.Weapon.BaseWeapon(value.m_weaponId, (Owner as Inventory).Owner, value.m_params.m_armoredBullets, value.m_params.m_storageBullets, value.m_upgrades);
            }
            else
            {
                Weapon = null;
            }
            base.SetValue(value);
        }
    }
}
