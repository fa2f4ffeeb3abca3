/*
 * Fills a mech-setup panel for one weapon: its icon, name and description, stat rows, and a buy,
 * upgrade or level-required area. UpdateData reads the static weapon and bullet records and the
 * player's owned items, then passes the records through upgrade application into the per-stat
 * Update* helpers. Each helper finds its row with GetParamInfo. OnPressTryBuy checks the balance,
 * then sends a purchase request. Responce_TryBuyWeapon re-enables the button and calls UpdateData
 * again with the stored id, list image and slot selector, so those three fields must hold the last
 * shown weapon.
 */
using Core.Weapon;
using MMO.Client.Unity.Operations;
using StaticData.Upgrades;
using UnityEngine;
using UnityEngine.UI;

namespace UI.MechSetup
{
    public class WeaponInfo : MonoBehaviour
    {
        public Text m_name;
        public Text m_infoText;
        public Image m_icon;
        public ParamInfo[] m_params;
        public Button m_buyBtn;
        public Button m_upgradeBtn;
        public Text m_price;
        public Image m_iconSoftPrice;
        public Image m_iconHardPrice;
        public SelectCharacterScreen m_root;
        public Transform m_levelRequared;
        public Text m_levelRequaredText;
        /// <summary>
        /// List entry image that is tinted white after a successful purchase; it may be null.
        /// </summary>
        private Image m_selectedItemInList;
        /// <summary>
        /// Weapon id kept so the purchase request and its response can refer back to the weapon
        /// without arguments.
        /// </summary>
        private int m_currWeaponId;
        
        private SelectSlotWeapon m_selectSlotWeapon;

        /// <summary>
        /// Rebuilds every part of the panel for weaponDbId and stores the optional list image and
        /// slot selector for use after a purchase. It runs again after each successful buy request,
        /// so it must work for both owned and unowned weapons.
        /// </summary>
        public void UpdateData(int weaponDbId, Image selectedItemInList = null, SelectSlotWeapon selectSlotWeapon = null)
        {
            m_selectSlotWeapon = selectSlotWeapon;
            m_selectedItemInList = selectedItemInList;
            m_currWeaponId = weaponDbId;
            // The factory controller supplies only the icon; all text and stats come from the
            // static database record.
            WeaponController wp = LevelObjects.Factory.Instance.m_weapons[weaponDbId];
            StaticData.weapon dbRecord = StaticDb.Instance.weapon[weaponDbId];
            
            m_icon.sprite = wp.m_icon;
            m_name.text = dbRecord.name.Value;
            m_infoText.text = dbRecord.description.Value;

            // Finds the first owned item for this weapon, which stays null when the player doesn't
            // own it. That null turns off the grenade count and the upgrade stats below.
            StaticData.item itemWeapon = null;
            foreach (var it in Reseption.RcClient.Instance.Rc.Items)
            {
                if (it.weapon_id.Value == weaponDbId)
                {
                    itemWeapon = it;
                    break;
                }
            }
            
            // Owned grenades show their stock in the title, for example a count of 3 gives "Name
            // (3)".
            if (itemWeapon != null && dbRecord.weapon_slot_type_id.Value == (int)MMO.DbProxy.StaticData.EWeaponSlotType.GRENADE)
            {
                m_name.text = dbRecord.name.Value + " ("+itemWeapon.count.Value+")";
            }
            
            // Sanipacks have no bullet stats, so the else branch hides every parameter row.
            if (dbRecord.weapon_type_id.Value != (int)MMO.DbProxy.StaticData.EWeaponType.SANIPACK)
            {
                StaticData.bullet bulletRecord = StaticDb.Instance.bullet[dbRecord.bullet_id.Value];

                if (itemWeapon != null)
                {
                    // The records are passed by ref, so the upgraded versions replace them and
                    // every stat row and the price section below read the upgraded values.
                    WeaponUpgradesInfo.ApplyUpgrades(itemWeapon, ref dbRecord, ref bulletRecord);
                    
                    // Sums the absolute upgrade levels, so armor 2 and gun -1 display as
                    // "Upgrades: +3".
                    int upgrades = System.Math.Abs(itemWeapon.upgrade_armor.Value) + System.Math.Abs(itemWeapon.upgrade_engine.Value) +
                                   System.Math.Abs(itemWeapon.upgrade_gun.Value) + System.Math.Abs(itemWeapon.upgrade_tower.Value) +
                                   System.Math.Abs(itemWeapon.upgrade_track.Value);
                    m_infoText.text += "\nUpgrades: +" + upgrades;     
                }
                
                UpdateDamage(wp, dbRecord, bulletRecord, GetParamInfo(ParamInfo.EParamType.DAMAGE));
                UpdateAttackSpeed(wp, dbRecord, bulletRecord, GetParamInfo(ParamInfo.EParamType.ATTACK_SPEED));
                UpdateRange(wp, dbRecord, bulletRecord, GetParamInfo(ParamInfo.EParamType.RANGE));
                UpdateBulletsCount(wp, dbRecord, bulletRecord, GetParamInfo(ParamInfo.EParamType.BULLETS_COUNT));
                UpdateReloadTime(wp, dbRecord, bulletRecord, GetParamInfo(ParamInfo.EParamType.RELOAD_TIME));
                UpdateAOE(wp, dbRecord, bulletRecord, GetParamInfo(ParamInfo.EParamType.AOE));
            }
            else
            {
                foreach (var param in m_params)
                {
                    param.m_obj.gameObject.SetActive(false);
                }
            }

            // When no buy button is assigned, the panel only shows information and skips the whole
            // purchase section.
            if (m_buyBtn != null)
            {
                int playerLevel = Core.Game.Xp2LevelId(Reseption.RcClient.Instance.Rc.Xp);
                // Below the weapon's required level, both buttons are hidden and only the
                // requirement text is shown.
                if (playerLevel < StaticDb.Instance.weapon[dbRecord.id.Value].level.Value)
                {
                    m_levelRequared.gameObject.SetActive(true);
                    m_buyBtn.gameObject.SetActive(false);
                    m_upgradeBtn.gameObject.SetActive(false);
                    m_levelRequaredText.text = "Requires level " + StaticDb.Instance.weapon[dbRecord.id.Value].level.Value;
                }
                else
                {
                    m_levelRequared.gameObject.SetActive(false);
                    m_buyBtn.gameObject.SetActive(true);
                    // Exactly one currency icon is shown: the hard one when is_hard_price is 1,
                    // and the soft one for any other value.
                    m_iconSoftPrice.gameObject.SetActive(dbRecord.is_hard_price.Value != 1);
                    m_iconHardPrice.gameObject.SetActive(dbRecord.is_hard_price.Value == 1);
                    m_price.text = dbRecord.price.Value.ToString();
                    
                    // Owning the weapon swaps Buy for Upgrade. Item, body-armor and grenade slots
                    // can't be upgraded, and grenades keep Buy visible so more can be bought.
                    foreach (var item in Reseption.RcClient.Instance.Rc.Items)
                    {
                        if (item.weapon_id.Value == dbRecord.id.Value)
                        {
                            m_buyBtn.gameObject.SetActive(false);
                            m_upgradeBtn.gameObject.SetActive(true);

                            if (dbRecord.weapon_slot_type_id.Value == (int)MMO.DbProxy.StaticData.EWeaponSlotType.ITEM ||
                                dbRecord.weapon_slot_type_id.Value == (int)MMO.DbProxy.StaticData.EWeaponSlotType.ARMOR_BODY ||
                                dbRecord.weapon_slot_type_id.Value == (int)MMO.DbProxy.StaticData.EWeaponSlotType.GRENADE)
                            {
                                m_upgradeBtn.gameObject.SetActive(false);
                            }
                            
                            if (dbRecord.weapon_slot_type_id.Value == (int)MMO.DbProxy.StaticData.EWeaponSlotType.GRENADE)
                            {
                                m_buyBtn.gameObject.SetActive(true);
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If the balance is below the price, it opens the gold purchase dialog instead of sending
        /// a request. Otherwise the button is disabled until the response arrives, which blocks
        /// duplicate requests.
        /// </summary>
        public void OnPressTryBuy()
        {
            StaticData.weapon dbRecord = StaticDb.Instance.weapon[m_currWeaponId];
            if (dbRecord.is_hard_price.Value == 1)
            {
                if (Reseption.RcClient.Instance.Rc.Money < dbRecord.price.Value)
                {
                    m_root.OnPressShowBuyGoldsDlg();
                    return;
                }
            }
            else
            {
                if (Reseption.RcClient.Instance.Rc.Golds < dbRecord.price.Value)
                {
                    m_root.OnPressShowBuyGoldsDlg();
                    return;
                }
            }

            m_buyBtn.interactable = false;
            Cl2Rc_TryBuyWeapon.SendRequest(Reseption.RcClient.Instance.Rc, m_currWeaponId, Responce_TryBuyWeapon);
        }

        private void Responce_TryBuyWeapon(MMO.Common.IOperationHandler handler, MMO.Common.EOpRet retCode)
        {
            // Re-enabled before the result is checked, so a failed request can be retried.
            m_buyBtn.interactable = true;
            if (retCode != MMO.Common.EOpRet.Success)
                return;

            var ret = handler.GetResponse() as MMO.Common.Operations.Cl2Rc_TryBuyWeapon.Response;
            // On success the list entry is un-dimmed, the slot selection is saved and the purchase
            // is reported to analytics.
            if (ret.m_success)
            {
                if (m_selectedItemInList != null)
                {
                    m_selectedItemInList.color = Color.white;
                }
                m_buyBtn.gameObject.SetActive(false);

                if (m_selectSlotWeapon != null)
                {
                    m_selectSlotWeapon.SaveSelection();
                }

                Utils.Analytics.AnalyticsManager.Instance.OnBuyWeapon(StaticDb.Instance.weapon[ret.m_weaponId].name.Value, Core.Game.Xp2LevelId(Reseption.RcClient.Instance.Rc.Xp).ToString());
            }
            
            // Refreshes the panel whenever the operation itself succeeded, including when the
            // server declined the purchase.
            this.UpdateData(m_currWeaponId, m_selectedItemInList, m_selectSlotWeapon);
        }

        /// <summary>
        /// Returns the first row with the given type, or null when no row of that type is set up.
        /// </summary>
        private ParamInfo GetParamInfo(ParamInfo.EParamType tp)
        {
            foreach (var info in m_params)
            {
                if (info.m_type == tp)
                {
                    return info;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Primary damage counts only when the bullet's first interactor deals damage, and it is
        /// multiplied by bullets per attack. The second interactor's power is added in red with its
        /// duration and is not multiplied. Example: power 10 with 5 bullets per attack and power2 3
        /// for 2s displays "50+3(2s)". The row is hidden when primary damage is 0, even if
        /// secondary damage exists.
        /// </summary>
        private void UpdateDamage(WeaponController wpController, StaticData.weapon dbRecored, StaticData.bullet bulletRecord, ParamInfo info)
        {
            float damage = 0;
            float freezeDamage = 0;
            float freezeTime = 0;
            
            if (StaticDb.Instance.interactor[bulletRecord.interactor_id.Value].is_damage.Value == 1)
            {
                damage += bulletRecord.power.Value;
            }
            
            if (bulletRecord.interactor2_id != null && StaticDb.Instance.interactor[bulletRecord.interactor2_id.Value].is_damage.Value == 1)
            {
                freezeTime = bulletRecord.interactor2_time.Value;
                freezeDamage += bulletRecord.power2.Value;
            }
            
            damage = damage * dbRecored.bullets_per_attack.Value;
            
            info.m_obj.gameObject.SetActive(damage != 0);
            if (freezeDamage > 0)
            {
                info.m_value.text = damage + "+<color=#ff0000>" + freezeDamage +  "(" + freezeTime + "s)</color>";
            }
            else
            {
                info.m_value.text = damage.ToString();
            }
        }
        
        /// <summary>
        /// Converts the cooldown to attacks per minute, truncated: a cooldown of 0.5 gives 120. A
        /// cooldown of 0 or less leaves 0 and hides the row.
        /// </summary>
        private void UpdateAttackSpeed(WeaponController wpController, StaticData.weapon dbRecored, StaticData.bullet bulletRecord, ParamInfo info)
        {
            int speed = 0;

            if (dbRecored.cooldown.Value > 0)
            {
                speed = (int) (60.0 / dbRecored.cooldown.Value);
            }

            info.m_obj.gameObject.SetActive(speed != 0);
            info.m_value.text = speed.ToString();
        }

        /// <summary>
        /// Range is lifetime times speed, truncated: 1.5s at 40 units/s gives 60.
        /// </summary>
        private void UpdateRange(WeaponController wpController, StaticData.weapon dbRecored, StaticData.bullet bulletRecord, ParamInfo info)
        {
            int range = 0;
            range = (int)(bulletRecord.life_time.Value * bulletRecord.speed.Value);
            
            info.m_obj.gameObject.SetActive(range != 0);
            info.m_value.text = range.ToString();
        }

        /// <summary>
        /// Integer division gives attacks per magazine: 30 bullets at 3 per attack shows 10, while
        /// 2 at 3 per attack gives 0 and hides the row.
        /// </summary>
        private void UpdateBulletsCount(WeaponController wpController, StaticData.weapon dbRecored, StaticData.bullet bulletRecord, ParamInfo info)
        {
            int count = 0;
            count = dbRecored.bullets_count.Value / dbRecored.bullets_per_attack.Value;
            
            info.m_obj.gameObject.SetActive(count != 0);
            info.m_value.text = count.ToString();
        }

        /// <summary>
        /// Shown with an "s" suffix, and hidden when the reload time is 0 or negative.
        /// </summary>
        private void UpdateReloadTime(WeaponController wpController, StaticData.weapon dbRecored, StaticData.bullet bulletRecord, ParamInfo info)
        {
            float time = 0;
            time = dbRecored.reload_time.Value;
            
            info.m_obj.gameObject.SetActive(time > 0);
            info.m_value.text = time + "s";
        }

        /// <summary>
        /// The radius is truncated, so 2.7 shows as 2 and anything under 1 hides the row.
        /// </summary>
        private void UpdateAOE(WeaponController wpController, StaticData.weapon dbRecored, StaticData.bullet bulletRecord, ParamInfo info)
        {
            int aoe = 0;
            aoe = (int)bulletRecord.explosion_radius.Value;
            
            info.m_obj.gameObject.SetActive(aoe > 0);
            info.m_value.text = aoe.ToString();
        }
    } 
}
