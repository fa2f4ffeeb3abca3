/*
 * Represents one equipment slot of a given slot type on the mech setup screen. Init reads the item
 * equipped in that slot and calls SetWeapon. SetWeapon falls back to a default owned weapon when
 * the id is invalid, redraws the icon and name, places a 3D weapon view on matching mech mount
 * points, and can send an equip-change request. The owner supplies the mech whose slots and
 * animator are used and receives change presses, so Init must run before SetWeapon or
 * OnPressChange.
 */
using MMO.Client.Unity.Operations;
using MMO.DbProxy.StaticData;
using UnityEngine;
using UnityEngine.UI;

namespace UI.MechSetup
{
    public class WeaponsSlot : MonoBehaviour
    {
        public int WeaponDbId { get; private set; }
        
        public EWeaponSlotType m_weaponSlotType;
        public Image m_icon;
        public Text m_name;
        public Image m_iconEmpty;

        private SetupWeapons m_owner;
        private Core.Weapon.WeaponView m_weaponView;

        /// <summary>
        /// A missing equipped item becomes -1, which SetWeapon replaces with a default owned weapon
        /// for this slot type. Because saveToStorage defaults to true, Init also sends an equip
        /// request.
        /// </summary>
        public void Init(SetupWeapons owner)
        {
            m_owner = owner;
            
            int itemId = Reseption.RcClient.Instance.Rc.TryGetEquipSlotValue(m_weaponSlotType);
            StaticData.item item = Reseption.RcClient.Instance.Rc.FindItem(itemId);
            if (item == null)
            {
                SetWeapon(-1);
            }
            else
            {
                SetWeapon(item.weapon_id.Value);
            }
        }

        public void OnPressChange()
        {
            m_owner.OnPressChangeSlot(this, false);
        }
        
        /// <summary>
        /// An invalid id is replaced by GetDefault, which may still give -1 and show the empty
        /// state. The previous 3D view is destroyed first, so each call starts with no view
        /// attached.
        /// </summary>
        public void SetWeapon(int dbId, bool saveToStorage = true, bool visualToActiveWeapon = false)
        {
            if (!IsValid(dbId))
            {
                dbId = GetDefault();
            }
            WeaponDbId = dbId;

            if (m_weaponView != null)
            {
                Destroy(m_weaponView.gameObject);
            }
            m_weaponView = null;
            
            if (WeaponDbId == -1)
            {
                m_icon.sprite = null;
                m_name.text = "Empty";
                if (m_iconEmpty!= null)
                {
                    m_iconEmpty.gameObject.SetActive(true);
                }
                m_icon.gameObject.SetActive(false);
            }
            else
            {
                if (m_iconEmpty!= null)
                {
                    m_iconEmpty.gameObject.SetActive(false);
                }
                m_icon.gameObject.SetActive(true);
                m_icon.sprite = LevelObjects.Factory.Instance.m_weapons[WeaponDbId].m_icon;
                m_name.text = StaticDb.Instance.weapon[WeaponDbId].name.Value;

                int itemInstanceId = Reseption.RcClient.Instance.Rc.TryGetEquipSlotValue(m_weaponSlotType);
                StaticData.item rcItem = Reseption.RcClient.Instance.Rc.FindItem(itemInstanceId);
                // Stacked items show their count, for example "Name x4"; a single item keeps the
                // plain name.
                if (rcItem != null && rcItem.count.Value > 1)
                {
                    m_name.text = StaticDb.Instance.weapon[WeaponDbId].name.Value + " x" + rcItem.count.Value;
                }
                
                // A view is created for each mech slot of this type that is marked visual. For
                // pistol, melee and first automatic slots with visualToActiveWeapon set, the view
                // goes to the active weapon mount and the animator gets the weapon's animation id.
                foreach (Core.Weapon.WeaponSlot wsl in m_owner.Mech.m_weaponSlots)
                {
                    if (wsl.m_type == m_weaponSlotType && wsl.m_visual == true)
                    {
                        Core.Weapon.WeaponView inst = Instantiate(LevelObjects.Factory.Instance.m_weapons[WeaponDbId].m_viewPref);
                        if (visualToActiveWeapon && 
                            (m_weaponSlotType == EWeaponSlotType.PISTOL || m_weaponSlotType == EWeaponSlotType.MELEE || m_weaponSlotType == EWeaponSlotType.AUTO1))
                        {
                            inst.transform.SetParent(m_owner.Mech.m_activeWeapon.transform, false);
                            m_owner.Mech.m_animator.SetInteger("WeaponType_int", LevelObjects.Factory.Instance.m_weapons[WeaponDbId].AnimationItemId);
                        }
                        else
                        {
                            inst.transform.SetParent(wsl.transform, false);
                        }
                        // Resets the local transform so the view sits exactly on its mount point.
                        inst.transform.localPosition = Vector3.zero;
                        inst.transform.localRotation = Quaternion.identity;
                        inst.Init(false);

                        m_weaponView = inst;
                    }
                }
            }

            // Equips the first owned item whose weapon id matches. The request is sent without a
            // response callback.
            if (saveToStorage)
            {
                foreach (StaticData.item item in Reseption.RcClient.Instance.Rc.Items)
                {
                    if (!item.weapon_id.IsNull && item.weapon_id.Value == WeaponDbId)
                    {
                        Cl2Rc_TryChangeEquipSlot.SendRequest(Reseption.RcClient.Instance.Rc, string.Empty, item.id.Value, null);
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Rejects negative ids and ids that have no static weapon record.
        /// </summary>
        private bool IsValid(int id)
        {
            if (id < 0)
                return false;

            if (!StaticDb.Instance.weapon.ContainsKey(id))
                return false;

            return true;
        }
        
        /// <summary>
        /// Treats each factory array index as a weapon database id and returns the lowest index
        /// whose weapon fits this slot type and is owned. It returns -1 when none qualifies.
        /// </summary>
        private int GetDefault()
        {
            for (int i = 0; i < LevelObjects.Factory.Instance.m_weapons.Length; i++)
            {
                var wpContoller = LevelObjects.Factory.Instance.m_weapons[i];
                if (wpContoller == null)
                    continue;
                
                if(!StaticDb.Instance.weapon.ContainsKey(i))
                    continue;

                var wpDbRecord = StaticDb.Instance.weapon[i];
                int wpSlotType = wpDbRecord.weapon_slot_type_id.Value;

                if (wpSlotType == (int)m_weaponSlotType)
                {
                    if (Reseption.RcClient.Instance.Rc.IsHaveWeapon(wpDbRecord.id.Value))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }
    }
}
