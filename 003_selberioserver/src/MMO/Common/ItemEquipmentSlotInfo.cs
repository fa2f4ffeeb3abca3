/*
 * Serializable records of the weapon in one equipment slot, holding its two bullet counts and five
 * upgrade values.
 */
namespace MMO.Common
{
    [System.Serializable]
    public class ItemEquipmentSlotUpgrades
    {
        public int m_damage;
        public int m_range;
        public int m_reload;
        public int m_ammo;
        public int m_fireRate;
    }

    // The weapon in an equipment slot, its bullets and upgrades
    [System.Serializable]
    public class ItemEquipmentSlotInfo
    {
        [System.Serializable]
        public class Params
        {
            public int m_armoredBullets;
            public int m_storageBullets;
        }

        public int m_weaponId;
        /// <summary>
        /// Both objects are created with each instance, so a freshly constructed slot info has
        /// neither null.
        /// </summary>
        public Params m_params = new Params();
        public ItemEquipmentSlotUpgrades m_upgrades = new ItemEquipmentSlotUpgrades();
    }
}
