/*
 * Copies the local player's active pick-up bonuses into a fixed row of slots every frame, filling
 * them in order and hiding the rest. Pressing a slot asks the server to pick that weapon up.
 */
using UnityEngine;
using Core;
using LevelObjects;
using MMO.Client.Unity.Operations;
using UnityEngine.UI;

namespace UI
{
    public class ActivePickUpView : MonoBehaviour
    {
        public ActivePickUpViewSlot[] m_slots = null;

        // Update is called once per frame
        void Update()
        {
            // Without a local player, the slots keep whatever they last showed.
            if (Game.Instance.Rules.LocalPlayer == null)
                return;

            int iSlotIndex = 0;
            foreach (Weapon weapon in Game.Instance.Rules.LocalPlayer.ActivePickUpBonuses)
            {
                int iWeaponIndex = weapon.Record.id.Value;
                m_slots[iSlotIndex].m_weapon = weapon;
                // The weapon record id is used directly as the index into Factory's weapon list.
                m_slots[iSlotIndex].m_icon.sprite = Factory.Instance.m_weapons[iWeaponIndex].m_icon;
                m_slots[iSlotIndex].gameObject.SetActive(true);

                ++iSlotIndex;

                // Bonuses beyond the number of slots are not shown.
                if (iSlotIndex >= m_slots.Length)
                    break;
            }
            for (int i = iSlotIndex; i < m_slots.Length; ++i)
            {
                m_slots[i].gameObject.SetActive(false);
            }
        }
    }

    public class ActivePickUpViewSlot : MonoBehaviour
    {
        public Weapon m_weapon = null;
        public Image m_icon = null;

        public void OnPressPickUp()
        {
            // The record's slot type is narrowed to ushort for the request, which is sent with no
            // callback.
            ushort slotType = (ushort)m_weapon.Record.weapon_slot_type_id.Value;

            TryPickUp.SendRequest(Core.Game.Instance.NetGame, Core.Game.Instance.Rules.LocalPlayer.Item, m_weapon.Item, slotType, null);
        }
    }
}
