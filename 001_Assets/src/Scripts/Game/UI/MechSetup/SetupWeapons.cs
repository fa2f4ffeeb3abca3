using System.Collections.Generic;
using UnityEngine;

namespace UI.MechSetup
{
    // The weapons page of the garage: the robot's weapon slots on its preview; a slot pressed opens the
    // weapons of its type, or the upgrades of its weapon
    public class SetupWeapons : MonoBehaviour
    {
        public SelectCharacterScreen m_root;
        public WeaponsSlot[] m_slots;
        public SelectSlotWeapon m_selectSlotWeapon;
        public WeaponsUpgrades.WUDialog m_upgradeDlg;

        public IEnumerable<WeaponsSlot> Slots
        {
            get { return m_slots; }
        }

        // the robot the slots' weapons show on
        public LevelObjects.TankView Mech
        {
            get { return m_root.CurrVehicleView; }
        }

        void OnEnable()
        {
            m_selectSlotWeapon.gameObject.SetActive(false);
            m_upgradeDlg.gameObject.SetActive(false);
            foreach (WeaponsSlot slot in m_slots)
            {
                // Each slot reads its equipped item from the player's state every time the page
                // opens.
                slot.Init(this);
            }
        }

        public void OnPressChangeSlot(WeaponsSlot slot, bool bShowUpgrade)
        {
            // The list is opened before the upgrade dialog is shown.
            m_selectSlotWeapon.gameObject.SetActive(true);
            m_selectSlotWeapon.Open(slot);

            if (bShowUpgrade)
            {
                // The upgrade dialog opens only when the slot has an equipped item.
                StaticData.item item = Reseption.RcClient.Instance.Rc.FindItem(Reseption.RcClient.Instance.Rc.TryGetEquipSlotValue(slot.m_weaponSlotType));
                if (item != null)
                {
                    m_upgradeDlg.gameObject.SetActive(true);
                    m_upgradeDlg.Init(item);
                }
            }
        }
    }
}
