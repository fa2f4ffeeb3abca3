/*
 * Drives the arsenal screen: each of the five press handlers picks an upgrade type, highlights the
 * matching UpgradeSelectView, points UpgradeInfoView at it and gives TankRoleParamsView two stat
 * records built by ApplyUpgradeParams. Both records start from the static vehicle row of
 * m_root.SelectedVehicle and add the upgrade levels stored on the client's items. Enabling the
 * screen shows the unmodified stats, clears every highlight and selects Tower. The handler that
 * Start subscribes to UpgradeInfoView.onUpgradeComplite rebuilds the two records after an upgrade
 * finishes.
 */
using System;
using Core;
using LevelObjects;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common;
using MMO.Common.Operations;
using StaticData;
using StaticData.Upgrades;

namespace UI.Arsenal
{
    public class ArsenalView : UnityEngine.MonoBehaviour
    {
        public UpgradeSelectView[] m_arUpgradesView = null;
        public UpgradeInfoView m_upgradeView = null;
        public TankRoleParamsView m_roleParams = null;
        public SelectCharacterScreen m_root = null;

        public void OnPressSelectTower()
        {
            SelectUpgrade(EUpgradeType.Tower);
        }
        public void OnPressSelectCannon()
        {
            SelectUpgrade(EUpgradeType.Cannon);
        }
        public void OnPressSelectArmor()
        {
            SelectUpgrade(EUpgradeType.Armor);
        }
        public void OnPressSelectEngine()
        {
            SelectUpgrade(EUpgradeType.Engine);
        }
        public void OnPressSelectTrack()
        {
            SelectUpgrade(EUpgradeType.Track);
        }

        /// <summary>
        /// Every selector whose m_eType differs is switched off, so only the matching ones stay
        /// highlighted.
        /// </summary>
        private void SelectUpgrade(EUpgradeType eType)
        {
            foreach (UpgradeSelectView select in m_arUpgradesView)
            {
                if (select.m_eType == eType)
                {
                    select.Select = true;
                }
                else
                {
                    select.Select = false;
                }
            }

            m_upgradeView.Select(eType, m_root.SelectedVehicle);
            // DiffVehicle gets the stats at the stored levels, while CurrVehicle also raises the
            // chosen type by one level, so the view can compare the two.
            m_roleParams.DiffVehicle = ApplyUpgradeParams(m_root.SelectedVehicle, StaticDb.Instance.vehicle[m_root.SelectedVehicle], false, eType);
            m_roleParams.CurrVehicle = ApplyUpgradeParams(m_root.SelectedVehicle, StaticDb.Instance.vehicle[m_root.SelectedVehicle], true, eType);
            m_roleParams.UpdateView();
        }

        /// <summary>
        /// Called through UpgradeInfoView.onUpgradeComplite; the items now hold the new level, so
        /// rebuilding both records refreshes the comparison.
        /// </summary>
        private void OnUpgradeComplite(EUpgradeType eType)
        {
            m_roleParams.DiffVehicle = ApplyUpgradeParams(m_root.SelectedVehicle, StaticDb.Instance.vehicle[m_root.SelectedVehicle], false, eType);
            m_roleParams.CurrVehicle = ApplyUpgradeParams(m_root.SelectedVehicle, StaticDb.Instance.vehicle[m_root.SelectedVehicle], true, eType);
            m_roleParams.UpdateView();
        }
        /// <summary>
        /// Builds a fresh vehicle record from the four stats of currParams and then applies all
        /// five upgrade levels of each item bound to iVehicleId; with bAdd, the level of eAddType
        /// is raised by one. With no matching item the result is a plain copy of the four stats,
        /// and with several matching items their upgrades stack on the same record.
        /// </summary>
        public vehicle ApplyUpgradeParams(int iVehicleId, vehicle currParams, bool bAdd, EUpgradeType eAddType)
        {
            // A new record is filled so the static row passed in stays unchanged.
            vehicle record = StaticDb.InstantiateVehicleRecord;
            record.damage.Value = currParams.damage.Value;
            record.attackspeed.Value = currParams.attackspeed.Value;
            record.hardness.Value = currParams.hardness.Value;
            record.speed.Value = currParams.speed.Value;

            foreach (item c in Reseption.RcClient.Instance.Rc.Items)
            {
                // Items without a vehicle id belong to no vehicle and are skipped.
                if (c.vehicle_id.IsNull)
                    continue;

                if (c.vehicle_id.Value == iVehicleId)
                {
                    if (bAdd && eAddType == EUpgradeType.Tower)
                    {
                        // A stored value v counts as level v when it is zero or more, and as level
                        // |v| minus one when it is negative: v = 2 applies level 2 (3 with bAdd),
                        // and v = -3 also applies level 2 (3 with bAdd).
                        UpgradesInfo.ApplyUpgradeTower(record, Math.Abs(c.upgrade_tower.Value) + 1 + (c.upgrade_tower.Value < 0 ? -1 : 0));
                    }
                    else
                    { 
                        UpgradesInfo.ApplyUpgradeTower(record, Math.Abs(c.upgrade_tower.Value) + (c.upgrade_tower.Value < 0 ? -1 : 0));
                    }

                    if (bAdd && eAddType == EUpgradeType.Cannon)
                    {
                        UpgradesInfo.ApplyUpgradeGun(record, Math.Abs(c.upgrade_gun.Value) + 1 + (c.upgrade_gun.Value < 0 ? -1 : 0));
                    }
                    else
                    {
                        UpgradesInfo.ApplyUpgradeGun(record, Math.Abs(c.upgrade_gun.Value) + (c.upgrade_gun.Value < 0 ? -1 : 0));
                    }
                    
                    if (bAdd && eAddType == EUpgradeType.Armor)
                    {
                        UpgradesInfo.ApplyUpgradeArmor(record, Math.Abs(c.upgrade_armor.Value) + 1 + (c.upgrade_armor.Value < 0 ? -1 : 0));
                    }
                    else
                    {
                        UpgradesInfo.ApplyUpgradeArmor(record, Math.Abs(c.upgrade_armor.Value) + (c.upgrade_armor.Value < 0 ? -1 : 0));
                    }

                    if (bAdd && eAddType == EUpgradeType.Track)
                    {
                        UpgradesInfo.ApplyUpgradeTrack(record, Math.Abs(c.upgrade_track.Value) + 1 + (c.upgrade_track.Value < 0 ? -1 : 0));
                    }
                    else
                    {
                        UpgradesInfo.ApplyUpgradeTrack(record, Math.Abs(c.upgrade_track.Value) + (c.upgrade_track.Value < 0 ? -1 : 0));
                    }
                    
                    if (bAdd && eAddType == EUpgradeType.Engine)
                    {
                        UpgradesInfo.ApplyUpgradeEngine(record, Math.Abs(c.upgrade_engine.Value) + 1 + (c.upgrade_engine.Value < 0 ? -1 : 0));
                    }
                    else
                    {
                        UpgradesInfo.ApplyUpgradeEngine(record, Math.Abs(c.upgrade_engine.Value) + (c.upgrade_engine.Value < 0 ? -1 : 0));
                    }
                }
            }
            return record;
        }

        // Use this for initialization
        void Start()
        {
            // Subscribed in Start and removed in OnDestroy, so the handler is attached for as long
            // as this object exists.
            m_upgradeView.onUpgradeComplite += OnUpgradeComplite;
        }
        void OnDestroy()
        {
            m_upgradeView.onUpgradeComplite -= OnUpgradeComplite;
        }
        void OnEnable()
        {
            // Both records are the same static row here, so no difference shows until
            // SelectUpgrade below replaces them.
            m_roleParams.CurrVehicle = StaticDb.Instance.vehicle[m_root.SelectedVehicle];
            m_roleParams.DiffVehicle = StaticDb.Instance.vehicle[m_root.SelectedVehicle];
            m_roleParams.UpdateView();

            foreach (UpgradeSelectView select in m_arUpgradesView)
            {
                select.Select = false;
            }

            SelectUpgrade(EUpgradeType.Tower);

        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
