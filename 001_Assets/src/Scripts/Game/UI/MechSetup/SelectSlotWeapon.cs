using System.Collections.Generic;
using UnityEngine;

namespace UI.MechSetup
{
    // The weapons a slot can take, a row each, with the info of the one selected: a weapon the player
    // has is equipped into the slot when selected, another only shows on the robot until it is bought
    public class SelectSlotWeapon : MonoBehaviour
    {
        public WeaponsListItem m_itemPref;
        public Transform m_content;
        public WeaponInfo m_info;
        public Color m_notHaveColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        private WeaponsSlot m_slot;
        private List<WeaponsListItem> m_items = new List<WeaponsListItem>();
        /// <summary>
        /// Keeps its last value when the slot's weapon has no row.
        /// </summary>
        private int m_selectedId = -1;

        public void Open(WeaponsSlot slot)
        {
            m_slot = slot;
            // Rows from the previous slot are removed before the new list is built.
            foreach (WeaponsListItem it in m_items)
            {
                Destroy(it.gameObject);
            }
            m_items.Clear();

            foreach (KeyValuePair<long, StaticData.weapon> pair in StaticDb.Instance.weapon)
            {
                int id = (int)pair.Key;
                // Skips weapons of other slot types and ids with no entry in the factory's
                // m_weapons.
                if (pair.Value.weapon_slot_type_id.Value != (int)slot.m_weaponSlotType || id >= LevelObjects.Factory.Instance.m_weapons.Length)
                    continue;

                WeaponsListItem item = Instantiate(m_itemPref, m_content, false);
                item.gameObject.SetActive(true);
                // The row's index is its place in m_items, which is what OnClickVehicleList
                // receives.
                item.Init(this, id, m_items.Count, LevelObjects.Factory.Instance.m_weapons[id].m_icon, pair.Value.name.Value);
                // Weapons the player does not own are greyed.
                item.m_icon.color = Reseption.RcClient.Instance.Rc.IsHaveWeapon(id) ? Color.white : m_notHaveColor;
                m_items.Add(item);
            }

            int index = m_items.FindIndex(it => it.WeaponDbId == slot.WeaponDbId);
            if (index >= 0)
                Select(index);
        }

        public void OnClickVehicleList(int index)
        {
            Select(index);
            // Shows the weapon on the robot; it is saved to the server only if the player owns it.
            m_slot.SetWeapon(m_selectedId, Reseption.RcClient.Instance.Rc.IsHaveWeapon(m_selectedId), true);
        }

        private void Select(int index)
        {
            m_selectedId = m_items[index].WeaponDbId;
            m_info.UpdateData(m_selectedId, m_items[index].m_icon, this);
        }

        // Equips the weapon selected (once bought)
        public void SaveSelection()
        {
            m_slot.SetWeapon(m_selectedId, true, true);
        }
    }
}
