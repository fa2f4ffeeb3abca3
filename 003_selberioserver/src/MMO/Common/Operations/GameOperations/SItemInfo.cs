/*
 * Serializable item record that converts to and from the database item type. The constructor
 * copies each column's Value into the fields, narrowing the upgrade levels to sbyte. ToDbItem
 * builds a new item from the fields plus a caller-supplied id.
 */
using StaticData;
using Sql2Cs;

namespace MMO.Common.Operations
{
    [System.Serializable]
    public class SItemInfo
    {
        public int m_vehicleId;
        public sbyte m_upgradeArmor;
        public sbyte m_upgradeTower;
        public sbyte m_upgradeGun;
        public sbyte m_upgradeTrack;
        public sbyte m_upgradeEngine;

        public int m_weaponId;
        public int m_customItemId;
        public int m_count;

        public SItemInfo() {}

        public SItemInfo(item item)
        {
            m_vehicleId = item.vehicle_id.Value;
            // Explicit casts narrow each upgrade level to sbyte. In an unchecked context a value
            // outside -128 to 127 wraps; for example, 130 becomes -126.
            m_upgradeArmor = (sbyte)item.upgrade_armor.Value;
            m_upgradeEngine = (sbyte)item.upgrade_engine.Value;
            m_upgradeTower = (sbyte)item.upgrade_tower.Value;
            m_upgradeTrack = (sbyte)item.upgrade_track.Value;
            m_upgradeGun = (sbyte)item.upgrade_gun.Value;
            m_weaponId = item.weapon_id.Value;
            m_customItemId = item.custom_item_id.Value;
            m_count = item.count.Value;
        }

        /// <summary>
        /// SItemInfo keeps no id of its own, so the caller must supply it. The sbyte upgrade fields
        /// widen back to int without loss.
        /// </summary>
        public item ToDbItem(int id)
        {
            // The second Variant argument is true only for a negative id: m_vehicleId = -1 gives
            // true and 7 gives false. The same rule holds for weapon_id and custom_item_id; every
            // other column passes false.
            return
            new item
            {
                id = new Variant<int>(id, false),
                vehicle_id = new Variant<int>(m_vehicleId, m_vehicleId < 0),
                upgrade_armor = new Variant<int>(m_upgradeArmor, false),
                upgrade_engine = new Variant<int>(m_upgradeEngine, false),
                upgrade_gun = new Variant<int>(m_upgradeGun, false),
                upgrade_tower = new Variant<int>(m_upgradeTower, false),
                upgrade_track = new Variant<int>(m_upgradeTrack, false),
                weapon_id = new Variant<int>(m_weaponId, m_weaponId < 0),
                custom_item_id = new Variant<int>(m_customItemId, m_customItemId < 0),
                count = new Variant<int>(m_count, false)
            };
        }
    }
}
