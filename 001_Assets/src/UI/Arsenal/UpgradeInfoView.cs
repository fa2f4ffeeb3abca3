/*
 * Shows and runs the upgrade of one part of the selected vehicle. Select reads the stored level
 * from the client's items, fills in name, description and prices, and decides which buttons
 * appear. Start and finish requests go to the server through Cl2Rc_TryStartUpgrade and
 * Cl2Rc_TryEndUpgrade, and their callbacks move the view into or out of a waiting state. While
 * waiting, Update counts down against Rc.ActiveUpgrade, draws the progress bar and sends the
 * finish request itself once time runs out. With m_isSmallView set, the panel stays invisible
 * until the server reports an active upgrade, and then it shows that upgrade.
 */
using System;
using System.Collections.Generic;
using Core;
using MMO.Client.Unity.Operations;
using MMO.Common;
using StaticData;
using StaticData.Upgrades;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

namespace UI.Arsenal
{
    public class UpgradeInfoView : MonoBehaviour
    {
        /// <summary>
        /// Type and stored level last loaded by Select, or copied from the active upgrade in the
        /// small view; the price and finish logic read these.
        /// </summary>
        private EUpgradeType m_eType;
        private int m_iCurrLevel;
        public SelectCharacterScreen m_root = null;
        public Button m_buttonStartUpgrade = null;
        public Button m_buttonEndNow = null;
        public Text m_time = null;
        public Image m_upgradeProgress = null;
        public Text m_name = null;
        public Text m_info = null;
        public Text m_startPrice = null;
        public Text m_endPrice = null;
        /// <summary>
        /// Marks the compact variant, which hides itself through a CanvasGroup and follows the
        /// active upgrade instead of the user's choice.
        /// </summary>
        public bool m_isSmallView = false;

        public Transform m_buyMoneyDlgPref = null;

        /// <summary>
        /// Invoked with the upgrade type after the server confirms a finished upgrade; ArsenalView
        /// uses it to rebuild its stat comparison.
        /// </summary>
        public Action<EUpgradeType> onUpgradeComplite;

        /// <summary>
        /// While set, Update runs the countdown; it is cleared before the finish request goes out,
        /// so that request is sent once and not every frame.
        /// </summary>
        bool m_bWaitUpgrade = false;

        public void OnEnable()
        {
            m_buttonEndNow.gameObject.SetActive(false);

            if (m_isSmallView)
            {
                // The small view starts hidden and asks the server; SwicthToWaitState makes it
                // visible again only when an upgrade is under way.
                GetComponent<CanvasGroup>().alpha = 0;
                Cl2Rc_TryStartUpgrade.SendRequest(Reseption.RcClient.Instance.Rc, m_eType, m_root.SelectedVehicle, true,
                    OnResive_TryStartUpgrade);
            }
        }
        public void Select(EUpgradeType eType, int iSelVehicleId)
        {
            m_name.text = LocalizedText.GetText("UPGRADE_NAME_"+eType.ToString());
            m_info.text = LocalizedText.GetText("UPGRADE_INFO_" + eType.ToString());

            m_bWaitUpgrade = false;
            m_eType = eType;
            // Only the first item bound to the vehicle is read; if none matches, m_iCurrLevel
            // keeps the value from the previous call.
            foreach (item c in Reseption.RcClient.Instance.Rc.Items)
            {
                if (c.vehicle_id.IsNull)
                    continue;

                if (c.vehicle_id.Value == iSelVehicleId)
                {
                    switch (m_eType)
                    {
                            case EUpgradeType.Tower:
                            m_iCurrLevel = c.upgrade_tower.Value;
                            break;
                            case EUpgradeType.Cannon:
                            m_iCurrLevel = c.upgrade_gun.Value;
                            break;
                            case EUpgradeType.Armor:
                            m_iCurrLevel = c.upgrade_armor.Value;
                            break;
                            case EUpgradeType.Track:
                            m_iCurrLevel = c.upgrade_track.Value;
                            break;
                            case EUpgradeType.Engine:
                            m_iCurrLevel = c.upgrade_engine.Value;
                            break;
                    }
                    break;
                }
            }
            // A negative stored level with no active upgrade hides both buttons and sends a start
            // request with its flag set to true, returning before the prices are filled in.
            if (m_iCurrLevel < 0 && Reseption.RcClient.Instance.Rc.ActiveUpgrade == null)
            {
                m_buttonStartUpgrade.gameObject.SetActive(false);
                m_buttonEndNow.gameObject.SetActive(false);
                Cl2Rc_TryStartUpgrade.SendRequest(Reseption.RcClient.Instance.Rc, m_eType, m_root.SelectedVehicle, true, OnResive_TryStartUpgrade);
                return;
            }

            // The start price is for the next level and the finish price is for the stored level's
            // magnitude: stored 2 prices the start at level 3 and the finish at 2, while stored -3
            // prices both at level 3.
            m_startPrice.text = UpgradesInfo.CalcStartPrice(Math.Abs(m_iCurrLevel) + 1 + (m_iCurrLevel < 0 ? -1 : 0), m_root.SelectedVehicle).ToString();
            m_endPrice.text = UpgradesInfo.CalcEndPrice(Math.Abs(m_iCurrLevel), m_root.SelectedVehicle).ToString();

            m_time.gameObject.SetActive(false);
            m_buttonStartUpgrade.gameObject.SetActive(true);
            m_buttonEndNow.gameObject.SetActive(false);


            // From stored level 5 upward, the cap that UpgradeSelectView shows as "/5", no further
            // upgrade can be started.
            if (m_iCurrLevel > 4)
            {
                m_buttonStartUpgrade.gameObject.SetActive(false);
            }
            // There is a single Rc.ActiveUpgrade, so an upgrade running on any vehicle or part
            // disables the start button.
            if (Reseption.RcClient.Instance.Rc.ActiveUpgrade != null)
            {
                m_buttonStartUpgrade.interactable = false;
            }
            else
            {
                m_buttonStartUpgrade.interactable = true;
            }
            
            // Reopening the part whose upgrade is running resumes the countdown instead of
            // offering a new start.
            if (Reseption.RcClient.Instance.Rc.ActiveUpgrade != null &&
                Reseption.RcClient.Instance.Rc.ActiveUpgrade.UpgradeType == m_eType &&
                Reseption.RcClient.Instance.Rc.ActiveUpgrade.VehicleId == m_root.SelectedVehicle)
            {
                SwicthToWaitState();
            }

        }

        /// <summary>
        /// Copies the four stats of currParams and applies only the selected type, at one level
        /// above the stored one, using the same negative-level rule as the start price.
        /// </summary>
        public StaticData.vehicle CalDiffParams(StaticData.vehicle currParams, StaticData.vehicle noUpgradesParams)
        {
            vehicle record = StaticDb.InstantiateVehicleRecord;
            record.damage.Value = currParams.damage.Value;
            record.attackspeed.Value = currParams.attackspeed.Value;
            record.hardness.Value = currParams.hardness.Value;
            record.speed.Value = currParams.speed.Value;
            
            switch (m_eType)
            {
                    case EUpgradeType.Tower:
                       
                        UpgradesInfo.ApplyUpgradeTower(record, Math.Abs(m_iCurrLevel) + 1 + (m_iCurrLevel < 0 ? -1 : 0));
                        break;
                    case EUpgradeType.Cannon:
                        
                        UpgradesInfo.ApplyUpgradeGun(record, Math.Abs(m_iCurrLevel) + 1 + (m_iCurrLevel < 0 ? -1 : 0));
                        break;
                    case EUpgradeType.Armor:
                        
                        UpgradesInfo.ApplyUpgradeArmor(record, Math.Abs(m_iCurrLevel) + 1 + (m_iCurrLevel < 0 ? -1 : 0));
                        break;
                    case EUpgradeType.Track:
                        
                        UpgradesInfo.ApplyUpgradeTrack(record, Math.Abs(m_iCurrLevel) + 1 + (m_iCurrLevel < 0 ? -1 : 0));
                        break;
                    case EUpgradeType.Engine:

                        UpgradesInfo.ApplyUpgradeEngine(record, Math.Abs(m_iCurrLevel) + 1 + (m_iCurrLevel < 0 ? -1 : 0));
                        break;
            }

            return record;
        }
        /// <summary>
        /// The start price is checked against Golds; when the player is short, the buy-money dialog
        /// opens under m_root and no request is sent.
        /// </summary>
        public void PressStartUpgrade()
        {
            int iPrice = UpgradesInfo.CalcStartPrice(Math.Abs(m_iCurrLevel) + 1 + (m_iCurrLevel < 0 ? -1 : 0), m_root.SelectedVehicle);
            if ( iPrice > Reseption.RcClient.Instance.Rc.Golds)
            {
                Transform newDlg = Instantiate<Transform>(m_buyMoneyDlgPref);
                newDlg.SetParent(m_root.transform, false);
                return;
            }

            Cl2Rc_TryStartUpgrade.SendRequest(Reseption.RcClient.Instance.Rc, m_eType, m_root.SelectedVehicle, false, OnResive_TryStartUpgrade);
        }

        /// <summary>
        /// The finish price is checked against Money and taken for the vehicle of the active
        /// upgrade, so Rc.ActiveUpgrade must be set; the finish button is only activated by
        /// SwicthToWaitState.
        /// </summary>
        public void PressEndUpgrade()
        {
            int iPrice = UpgradesInfo.CalcEndPrice(Math.Abs(m_iCurrLevel), Reseption.RcClient.Instance.Rc.ActiveUpgrade.VehicleId);
            if (iPrice > Reseption.RcClient.Instance.Rc.Money)
            {
                Transform newDlg = Instantiate<Transform>(m_buyMoneyDlgPref);
                newDlg.SetParent(m_root.transform, false);
                return;
            }
            
            Cl2Rc_TryEndUpgrade.SendRequest(Reseption.RcClient.Instance.Rc, Reseption.RcClient.Instance.Rc.ActiveUpgrade.UpgradeType,
                Reseption.RcClient.Instance.Rc.ActiveUpgrade.ItemId, true, OnResive_TryEndUpgrade);
            
        }

        /// <summary>
        /// Only a transport success with a zero return code counts. The full view then reloads
        /// itself through Select, listeners are told, and the small view hides again.
        /// </summary>
        private void OnResive_TryEndUpgrade(IOperationHandler handler, EOpRet eRet)
        {
            if (eRet != EOpRet.Success)
                return;

            Cl2Rc_TryEndUpgrade.Handler h = handler as Cl2Rc_TryEndUpgrade.Handler;
            if (h != null && h.Response.m_retCode == 0)
            {
                m_bWaitUpgrade = false;

                if (!m_isSmallView)
                {
                    Select(m_eType, m_root.SelectedVehicle);
                }

                if (onUpgradeComplite != null) onUpgradeComplite(m_eType);

                if (m_isSmallView)
                {
                    GetComponent<CanvasGroup>().alpha = 0;
                }
            }
        }


        /// <summary>
        /// On success the waiting state is entered when the active upgrade is the one shown here,
        /// and in the small view whatever upgrade is running; this reads Rc.ActiveUpgrade, so it
        /// needs the successful response to have set it.
        /// </summary>
        private void OnResive_TryStartUpgrade(IOperationHandler handler, EOpRet eRet)
        {
            if (eRet != EOpRet.Success)
                return;

            Cl2Rc_TryStartUpgrade.Handler h = handler as Cl2Rc_TryStartUpgrade.Handler;
            if (h != null && h.Response.m_iErrorCode == 0)
            {
                if ((Reseption.RcClient.Instance.Rc.ActiveUpgrade.UpgradeType == m_eType && 
                    Reseption.RcClient.Instance.Rc.ActiveUpgrade.VehicleId == m_root.SelectedVehicle) || m_isSmallView)
                {
                    SwicthToWaitState();

                    if (!m_isSmallView)
                    {
                        // The Unity Analytics event records part, level and vehicle name, and only
                        // the full view sends it.
                        string eventName = "StartUpgrade";
                        Dictionary<string, object> segments = new Dictionary<string, object>();
                        segments.Add("upgrade", h.Response.m_upgradeType.ToString());
                        segments.Add("level", h.Response.m_upgradeLevel.ToString());
                        segments.Add("item", StaticDb.Instance.vehicle[Reseption.RcClient.Instance.Rc.ActiveUpgrade.VehicleId].name.Value);

                        UnityEngine.Analytics.Analytics.CustomEvent(eventName, segments);

                    }
                }
            }
        }

        /// <summary>
        /// In the small view, type and level come from the active upgrade rather than from Select,
        /// and the panel is made visible; time text and bar are cleared so no stale values show
        /// before the first Update.
        /// </summary>
        private void SwicthToWaitState()
        {
            if (m_isSmallView)
            {
                m_eType = Reseption.RcClient.Instance.Rc.ActiveUpgrade.UpgradeType;
                m_iCurrLevel = Reseption.RcClient.Instance.Rc.ActiveUpgrade.Level;

                GetComponent<CanvasGroup>().alpha = 1;

                m_name.text = LocalizedText.GetText("UPGRADE_NAME_" + m_eType.ToString());
            }

            m_bWaitUpgrade = true;

            if (m_buttonStartUpgrade != null)
                m_buttonStartUpgrade.gameObject.SetActive(false);
            m_time.text = string.Empty;
            m_upgradeProgress.fillAmount = 0;
            m_buttonEndNow.gameObject.SetActive(true);
            m_time.gameObject.SetActive(true);

            m_endPrice.text = UpgradesInfo.CalcEndPrice(Math.Abs(Reseption.RcClient.Instance.Rc.ActiveUpgrade.Level), Reseption.RcClient.Instance.Rc.ActiveUpgrade.VehicleId).ToString();
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (m_bWaitUpgrade)
            {
                // Remaining time is the full duration minus the seconds since the server response
                // minus TimeDiff: with 600 s in total, 100 s since the response and TimeDiff 50,
                // 450 s remain, the bar fills to 150 / 600 = 0.25 and the text reads "7:30".
                int iTimeUpgrade = UpgradesInfo.CalcTimeSeconds(Reseption.RcClient.Instance.Rc.ActiveUpgrade.Level, Reseption.RcClient.Instance.Rc.ActiveUpgrade.VehicleId);
                int iCurrtTimeResponce = (int)(Time.time - Reseption.RcClient.Instance.Rc.ActiveUpgrade.ResponceTime);
                int iTimeLeftSec = iTimeUpgrade - iCurrtTimeResponce - Reseption.RcClient.Instance.Rc.ActiveUpgrade.TimeDiff;
                
                if (iTimeLeftSec >= 0)
                {
                    m_upgradeProgress.fillAmount = (float)(iCurrtTimeResponce + Reseption.RcClient.Instance.Rc.ActiveUpgrade.TimeDiff) / (float)iTimeUpgrade;
                    m_time.text = Time2Str(iTimeLeftSec);
                }
                else
                {
                    // Once time runs out, the timer and buttons are hidden and a finish request
                    // with its flag false is sent; its callback then refreshes or hides the view.
                    m_time.gameObject.SetActive(false);
                    m_buttonEndNow.gameObject.SetActive(false);

                    if (m_buttonStartUpgrade != null)
                        m_buttonStartUpgrade.gameObject.SetActive(false);

                    m_bWaitUpgrade = false;
                    Cl2Rc_TryEndUpgrade.SendRequest(Reseption.RcClient.Instance.Rc, Reseption.RcClient.Instance.Rc.ActiveUpgrade.UpgradeType,
                        Reseption.RcClient.Instance.Rc.ActiveUpgrade.ItemId, false, OnResive_TryEndUpgrade);


                }
            }
        }


        /// <summary>
        /// Formats seconds as minutes and seconds, with hours added only when there are any;
        /// minutes are zero-padded only after an hour part, and seconds always have two digits. So
        /// 3725 gives "1:02:05", 65 gives "1:05" and 7 gives "0:07". Update only passes values of
        /// zero or more.
        /// </summary>
        public string Time2Str(int iTime)
        {
            int iSec = 0;
            int iMin = 0;
            int iHour = 0;

            int iCurr = iTime;
            if (iCurr >= 3600)
            {
                iHour = iCurr / 3600;
                iCurr = iCurr % 3600;
            }

            if (iCurr >= 60)
            {
                iMin = iCurr / 60;
                iCurr = iCurr % 60;
            }
            iSec = iCurr;
            string res = string.Empty;

            if (iHour > 0)
            {
                res = iHour.ToString() + ":";
            }

            if (iMin < 10 && iHour > 0)
            {
                res += "0" + iMin.ToString() + ":";
            }
            else
            {
                res += iMin.ToString() + ":";
            }
            if (iSec < 10 && (iMin > 0 || iHour > 0))
            {
                res += "0" + iSec.ToString();
            }
            else if (iSec < 10)
            {
                res += "0" + iSec.ToString();
            }
            else
                res += iSec.ToString();
            return res;
        }

    }
}
