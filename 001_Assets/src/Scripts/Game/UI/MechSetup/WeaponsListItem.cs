/*
 * One entry in a weapon list: Init stores the weapon id, its list position and the owning
 * selector, and a press reports that position back to the owner.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.MechSetup
{
    public class WeaponsListItem : MonoBehaviour
    {
        public int WeaponDbId => m_id;
        
        public Image m_icon;
        public Text m_name;

        private int m_id;
        private int m_index;

        private SelectSlotWeapon m_owner;

        public void Init(SelectSlotWeapon owner, int id, int index, Sprite icon, string name)
        {
            m_owner = owner;
            m_id = id;
            m_index = index;
            
            m_icon.sprite = icon;
            m_name.text = name;
        }

        public void OnPressToItem()
        {
            // The owner receives the list index, not the weapon id; WeaponDbId is exposed
            // separately for callers that need the id.
            m_owner.OnClickVehicleList(m_index);
        }
    }
}
