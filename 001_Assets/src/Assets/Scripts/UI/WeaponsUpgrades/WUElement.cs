/*
 * Drives one row of the weapon upgrade dialog, for one upgrade type of one weapon. The row's state
 * comes from the single active upgrade on the client. The row waits to start when there is no
 * active upgrade, is in progress when the active upgrade is for this item and this type, and is
 * locked otherwise. Each change of state redraws the level bars, the stat value, the prices and
 * the buttons. The start and finish buttons check the player's funds and then send requests, and
 * successful responses call the parent dialog's UpdateView so every row is refreshed. While an
 * upgrade is in progress, a coroutine counts down each second and sends an end request when the
 * time is up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using StaticData.Upgrades;
using MMO.Client.Unity.Operations;
using System;
using MMO.Common;
using Reseption;

namespace UI.WeaponsUpgrades
{
    public class WUElement : MonoBehaviour
    {
        public EWeaponUpgradeType   m_type;

        public Text     m_value;
        public Image    m_progress;
        public Image    m_progressNext;

        public Button   m_startBtn;
        public Text     m_startPrice;

        public Button   m_finishBtn;
        public Text     m_finishPrice;

        public Transform    m_maxLable;

        public Image        m_timeProgress;
        public Text         m_time;

        public SelectCharacterScreen    m_root;
        StaticData.item m_weaponItem;
        WUDialog        m_parent;

        //------------------
        EState m_state = EState.LOCK;
        enum EState
        {
            WAIT_START,
            UPGRADE_INPROGRESS,
            LOCK,
        }
        /// <summary>
        /// The setter always redraws, even when the value is unchanged, so each UpdateState call
        /// refreshes the whole row.
        /// </summary>
        EState State
        {
            get { return m_state; }
            set 
            {
                m_state = value;
                UpdateView(WeaponUpgradesInfo.GetUpgradeLevel(m_weaponItem, m_type));
            }
        }

        //--------------------------------------------------------------------------------
	    public void Init(StaticData.item weaponItem, WUDialog parent)
	    {
            m_parent = parent;

            m_weaponItem = weaponItem;

            UpdateState();
	    }

        //--------------------------------------------------------------------------------
        public void UpdateState()
        {
            // The same ActiveUpgrade is read by every row, so only one row in the whole dialog can
            // be in progress.
            MMO.Client.Unity.Reseption.ActiveUpgrade activeUpgrade = RcClient.Instance.Rc.ActiveUpgrade;
            if (activeUpgrade != null)
            {
                //If upgrade progeress for current item
                if (activeUpgrade.ItemId == m_weaponItem.id.Value)
                {
                    //If upgrade this value
                    if ((int)activeUpgrade.UpgradeType == (byte)m_type)
                        State = EState.UPGRADE_INPROGRESS;
                    else
                        State = EState.LOCK;
                }
                else
                {
                    State = EState.LOCK;
                }
            }
            else
                State = EState.WAIT_START;
        }

        //--------------------------------------------------------------------------------
        public void OnPressFinishUpgrade()
        {
            // The finish price depends on the time elapsed so far, counted as the seconds since
            // the server response plus TimeDiff. It is checked against Money, whereas starting an
            // upgrade is checked against Golds. Relies on ActiveUpgrade being set, which holds
            // while the finish button is visible.
            int iSelectDiff = (int)(Time.time - RcClient.Instance.Rc.ActiveUpgrade.ResponceTime);
            int iPrice = WeaponUpgradesInfo.CalcEndPrice(m_weaponItem, m_type, iSelectDiff + RcClient.Instance.Rc.ActiveUpgrade.TimeDiff);

            if (iPrice > RcClient.Instance.Rc.Money)
            {
                m_root.OnPressShowBuyGoldsDlg();
                return;
            }

            // Hidden so the request cannot be sent twice; it is shown again if the request or the
            // server rejects it.
            m_finishBtn.gameObject.SetActive(false);

            // Uses the active upgrade's own type and item with a true flag, unlike the timed-out
            // path in UpdateTimeAndPrice, which passes false.
            Cl2Rc_TryEndUpgrade.SendRequest(RcClient.Instance.Rc, RcClient.Instance.Rc.ActiveUpgrade.UpgradeType, RcClient.Instance.Rc.ActiveUpgrade.ItemId, true, OnResive_TryEndUpgrade);
        }

        //--------------------------------------------------------------------------------
        void OnResive_TryEndUpgrade(IOperationHandler handler, EOpRet eRet)
        {
            if (eRet != EOpRet.Success)
            {
                m_finishBtn.gameObject.SetActive(true);
                return;
            }

            Cl2Rc_TryEndUpgrade.Handler operationHandler = handler as Cl2Rc_TryEndUpgrade.Handler;
            if (operationHandler != null)
            {
                if (operationHandler.Response.m_retCode == 0)
                    m_parent.UpdateView();
                else
                    m_finishBtn.gameObject.SetActive(true);
            }
        }

        //--------------------------------------------------------------------------------
        public void OnPressStartUpgrade()
        {
            // Price check with -1 as the level argument; with too few golds, the gold shop opens
            // instead of sending the request.
            int iPrice = WeaponUpgradesInfo.CalcStartPrice(m_weaponItem, m_type, -1);
            if (iPrice > RcClient.Instance.Rc.Golds)
            {
                m_root.OnPressShowBuyGoldsDlg();
                return;
            }

            Cl2Rc_TryStartUpgrade.SendRequest(RcClient.Instance.Rc, m_type, m_weaponItem.id.Value, false, OnResive_TryStartUpgrade);
        }

        //--------------------------------------------------------------------------------
        void OnResive_TryStartUpgrade(IOperationHandler handler, EOpRet eRet)
        {
            if (eRet != EOpRet.Success)
                return;

            Cl2Rc_TryStartUpgrade.Handler operationHandler = handler as Cl2Rc_TryStartUpgrade.Handler;
            if (operationHandler != null)
            {
                // On success, all rows are refreshed before the analytics event. The event is sent
                // only for items with a weapon id, and its price is computed for the level
                // returned by the server.
                if (operationHandler.Response.m_iErrorCode == 0)
                {
                    m_parent.UpdateView();

                    StaticData.item item = RcClient.Instance.Rc.FindItem(operationHandler.Response.m_itemId);
                    if (item != null)
                    {
                        if (!item.weapon_id.IsNull)
                        {
                            int price = WeaponUpgradesInfo.CalcStartPrice(m_weaponItem, m_type, operationHandler.Response.m_upgradeLevel);
                            StaticData.weapon weapon = StaticDb.Instance.weapon[item.weapon_id.Value];
                            Utils.Analytics.AnalyticsManager.Instance.OnStartUpgrade("Weapon", weapon.name.Value, operationHandler.Response.m_upgradeLevel, operationHandler.Response.m_upgradeType.ToString(), price);
                        }
                    }
                }
            }
        }

        //--------------------------------------------------------------------------------
        void UpdateView(int level)
        {
            // The level is used as an absolute value, and each level fills a fifth of the bar, so
            // level 5 fills it. For example, level 2 gives 0.4 and the next level bar 0.6. The
            // next level bar is cleared while an upgrade runs.
            level = Math.Abs(level);

            m_progress.fillAmount = 0.2f * level;

            if (State != EState.UPGRADE_INPROGRESS)
                m_progressNext.fillAmount = 0.2f * (level + 1);
            else
                m_progressNext.fillAmount = 0.0f;

            float fValue = WeaponUpgradesInfo.GetCurrValue(m_weaponItem, m_type);
            switch (m_type)
            {
                case EWeaponUpgradeType.RELOAD:
                    m_value.text = fValue.ToString() + "s";
                    break;

                case EWeaponUpgradeType.FIRE_RATE:
                    // Fire rate is shown as 60 divided by the value; a value of 0.5 shows as 120.
                    m_value.text = ((int)(60.0f / fValue)).ToString();
                    break;

                default:
                    m_value.text = fValue.ToString();
                    break;
            }
            

            // Below level 5, and outside an upgrade, the gain from one more level is added in
            // green.
            if (level < 5 && State != EState.UPGRADE_INPROGRESS)
            {
                float newValue = WeaponUpgradesInfo.GetAdditionValuePerLevel(m_weaponItem, m_type);
                switch (m_type)
                {
                    case EWeaponUpgradeType.RELOAD:
                        m_value.text += "<color=#00ff00> +" + newValue.ToString() + "s</color>";
                        break;

                    case EWeaponUpgradeType.FIRE_RATE:
                        // For fire rate, the gain is the change in shown rate when the value drops
                        // by the per-level amount. For example, a value of 0.5 and an amount of
                        // 0.25 give 60/0.25 - 60/0.5 = 240 - 120, shown as "+120".
                        m_value.text += "<color=#00ff00> +" + ((int)(60.0f / (fValue - newValue) - 60.0f / fValue)).ToString() + "</color>";
                        break;

                    default:
                        m_value.text += "<color=#00ff00> +" + newValue.ToString() + "</color>";
                        break;
                }
            }

            // The start price is for the next level, the absolute current level plus one.
            m_startPrice.text = WeaponUpgradesInfo.CalcStartPrice(m_weaponItem, m_type, Math.Abs(WeaponUpgradesInfo.GetUpgradeLevel(m_weaponItem, m_type)) + 1).ToString();
            // The finish price counts elapsed time whenever any upgrade is active, even one for
            // another row; otherwise it is the price at zero elapsed time.
            if (RcClient.Instance.Rc.ActiveUpgrade != null)
            {
                int selectDiff = (int)(Time.time - RcClient.Instance.Rc.ActiveUpgrade.ResponceTime);
                m_finishPrice.text = WeaponUpgradesInfo.CalcEndPrice(m_weaponItem, m_type, selectDiff + RcClient.Instance.Rc.ActiveUpgrade.TimeDiff).ToString();
            }
            else
            {
                m_finishPrice.text = WeaponUpgradesInfo.CalcEndPrice(m_weaponItem, m_type, 0).ToString();
            }

            // Every control is reset first, and then the blocks below turn on only what the
            // current state needs.
            m_startBtn.gameObject.SetActive(false);
            m_finishBtn.gameObject.SetActive(false);
            m_maxLable.gameObject.SetActive(false);
            m_timeProgress.fillAmount = 0.0f;
            m_startBtn.interactable = true;
            m_finishBtn.interactable = true;
            m_time.gameObject.SetActive(false);

            //Wait start state
            if (State == EState.WAIT_START)
            {
                m_startBtn.gameObject.SetActive(true);
                m_finishBtn.gameObject.SetActive(false);
            }

            if (State == EState.UPGRADE_INPROGRESS)
            {
                m_maxLable.gameObject.SetActive(false);
                m_startBtn.gameObject.SetActive(false);
                m_finishBtn.gameObject.SetActive(true);
                m_time.gameObject.SetActive(true);

                // Starts the per-second countdown; it stops itself when the active upgrade clears
                // or the time runs out.
                StartCoroutine(UpdateTimeAndPrice());
            }

            if (State == EState.LOCK)
            {
                m_finishBtn.gameObject.SetActive(false);
                m_startBtn.gameObject.SetActive(true);
                // A locked row still shows the start button, but it cannot be pressed.
                m_startBtn.interactable = false;
            }

            // At the maximum level, the max label replaces both buttons unless this row's upgrade
            // is still running.
            if (level >= 5 && State != EState.UPGRADE_INPROGRESS)
            {
                m_startBtn.gameObject.SetActive(false);
                m_finishBtn.gameObject.SetActive(false);
                m_maxLable.gameObject.SetActive(true);
            }
        }

        //--------------------------------------------------------------------------------
        IEnumerator UpdateTimeAndPrice()
        {
            while (true)
            {
                if (RcClient.Instance.Rc.ActiveUpgrade == null)
                {
                    m_parent.UpdateView();
                    break;
                }

                // Same countdown as the mini widget, but the full time is computed for this row's
                // type: remaining time is the full time minus the seconds since the response minus
                // TimeDiff.
                int iFullTime = WeaponUpgradesInfo.CalcTimeSeconds(m_weaponItem, m_type);
                int iSelectDiff = (int)(Time.time - RcClient.Instance.Rc.ActiveUpgrade.ResponceTime);
                int iEndTimeSec = iFullTime - iSelectDiff - RcClient.Instance.Rc.ActiveUpgrade.TimeDiff;
                if (iEndTimeSec >= 0)
                {
                    m_timeProgress.fillAmount = ((float)iSelectDiff + (float)RcClient.Instance.Rc.ActiveUpgrade.TimeDiff) / (float)iFullTime;
                    m_time.text = "Time to completion: " + Time2Str(iEndTimeSec);
                    m_finishPrice.text = WeaponUpgradesInfo.CalcEndPrice(m_weaponItem, m_type, iSelectDiff + RcClient.Instance.Rc.ActiveUpgrade.TimeDiff).ToString();
                }
                else
                {
                    // When time runs out, the time text and finish button are hidden and one end
                    // request with a false flag is sent. Its response refreshes the whole dialog.
                    m_time.gameObject.SetActive(false);
                    m_finishBtn.gameObject.SetActive(false);
                    Cl2Rc_TryEndUpgrade.SendRequest(RcClient.Instance.Rc, RcClient.Instance.Rc.ActiveUpgrade.UpgradeType, RcClient.Instance.Rc.ActiveUpgrade.ItemId, false, Responce_TryEndUpgrade);
                    break;
                }

                yield return new WaitForSeconds(1.0f);
            }
        }

        //--------------------------------------------------------------------------------
        void Responce_TryEndUpgrade(IOperationHandler handler, EOpRet retCode)
        {
            m_parent.UpdateView();
        }

        /// <summary>
        /// Formats seconds as H:MM:SS when there are hours and as M:SS otherwise, with seconds
        /// always two digits. For example, 3725 gives "1:02:05", 65 gives "1:05" and 5 gives
        /// "0:05".
        /// </summary>
        public string Time2Str(int iTime)
        {
            int iSeconds = 0;
            int iMinutes = 0;
            int iHours = 0;

            int iRestTime = iTime;

            // Hours and minutes are taken out only when the value reaches them, so a smaller
            // remainder passes straight through to seconds.
            if (iRestTime >= 3600)
            {
                iHours = iRestTime / 3600;
                iRestTime %= 3600;
            }

            if (iRestTime >= 60)
            {
                iMinutes = iRestTime / 60;
                iRestTime %= 60;
            }

            iSeconds = iRestTime;

            string strTime = string.Empty;

            if (iHours > 0)
                strTime = iHours.ToString() + ":";

            // Minutes are padded to two digits only after an hour field.
            if (iMinutes < 10 && iHours > 0)
                strTime += "0" + iMinutes.ToString() + ":";
            else
                strTime += iMinutes.ToString() + ":";

            if (iSeconds < 10 && (iMinutes > 0 || iHours > 0))
                strTime += "0" + iSeconds.ToString();
            else if (iSeconds < 10)
                strTime += "0" + iSeconds.ToString();
            else
                strTime += iSeconds.ToString();

            return strTime;
        }
    }
}
