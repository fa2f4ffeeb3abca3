/*
 * Shows the player's one active weapon upgrade as a compact widget. With no active upgrade, or
 * when its item cannot be found, the wait state is shown. Otherwise the widget shows the weapon
 * icon, and a coroutine updates the countdown, progress bar and finish price once per second. When
 * the countdown runs out, the coroutine sends an end-upgrade request. The server responses and the
 * client's OnChangeActiveUpgrade event all lead back to UpdateView, which redraws from
 * RcClient.Instance.Rc.ActiveUpgrade.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using StaticData.Upgrades;
using Reseption;
using MMO.Common;
using Core;
using MMO.Client.Unity.Operations;
using StaticData;

namespace UI
{
	public class UpgradeMiniWidget : MonoBehaviour
	{
		public Transform	m_stateUpgrade;
		public Transform	m_stateWait;
		public Text			m_timer;
		public Text			m_price;
		public Image		m_icon;
        public Image        m_progress;

        public SelectCharacterScreen    m_root;
        public MechSetup.SetupWeapons   m_setupWeapons;

        /// <summary>
        /// Set only by UpdateView when an active upgrade's item is found; OnPressShowUpgrade and
        /// the countdown both read it.
        /// </summary>
        StaticData.item m_weaponItem;
        /// <summary>
        /// Holds the running countdown so UpdateView can stop it before starting a new one, which
        /// keeps only one countdown running.
        /// </summary>
        Coroutine m_timerRoutine;

        //--------------------------------------------------------------------------------
        void OnEnable()
        {
            // Subscribed on enable and removed on disable, so a hidden widget ignores upgrade
            // changes until it is shown again.
            RcClient.Instance.Rc.OnChangeActiveUpgrade += OnChangeActiveUpgrade;

            m_stateUpgrade.gameObject.SetActive(false);
            m_stateWait.gameObject.SetActive(true);

            // Draws from cached state at once; the request below then asks the server with VIP
            // type, item -1 and a true flag, and its response only triggers a redraw.
            UpdateView();

            Cl2Rc_TryStartUpgrade.SendRequest(RcClient.Instance.Rc, StaticData.Upgrades.EUpgradeType.VIP, -1, true, Responce_TryStartUpgrade);
        }

        //--------------------------------------------------------------------------------
        void OnDisable()
        {
            RcClient.Instance.Rc.OnChangeActiveUpgrade -= OnChangeActiveUpgrade;
        }

        //--------------------------------------------------------------------------------
        public void OnPressShowUpgrade()
        {
            // Goes back three screens, then opens the weapon shop.
            m_root.OnPressBack();
            m_root.OnPressBack();
            m_root.OnPressBack();


            m_root.OnPressOpenBuyWeapons();
            // Depends on m_weaponItem, which is set only after UpdateView has found the active
            // upgrade's item.
            StaticData.weapon weapon = StaticDb.Instance.weapon[m_weaponItem.weapon_id.Value];

            foreach (var slot in m_setupWeapons.Slots)
            {
                // Selects the first slot whose slot type number matches the weapon's slot type.
                if ((int)slot.m_weaponSlotType == weapon.weapon_slot_type_id.Value)
                {
                    m_setupWeapons.OnPressChangeSlot(slot, true);
                    break;
                }
            }
        }

        //--------------------------------------------------------------------------------
        void OnChangeActiveUpgrade()
        {
            UpdateView();
        }

        //--------------------------------------------------------------------------------
        void Responce_TryStartUpgrade(MMO.Common.IOperationHandler handler, EOpRet retCode)
        {
            UpdateView();
        }

        //--------------------------------------------------------------------------------
        void UpdateView()
        {
            if (RcClient.Instance.Rc.ActiveUpgrade == null)
            {
                m_stateUpgrade.gameObject.SetActive(false);
                m_stateWait.gameObject.SetActive(true);
            }
            else
            {
                m_stateUpgrade.gameObject.SetActive(true);
                m_stateWait.gameObject.SetActive(false);

                // The active upgrade stores only an item id, so the item is looked up in the
                // client's items; if it is not there, the widget falls back to the wait state.
                m_weaponItem = RcClient.Instance.Rc.FindItem(RcClient.Instance.Rc.ActiveUpgrade.ItemId);
                if (m_weaponItem == null)
                {
                    m_stateUpgrade.gameObject.SetActive(false);
                    m_stateWait.gameObject.SetActive(true);
                    return;
                }

                m_icon.sprite = LevelObjects.Factory.Instance.GetWeaponSprite(m_weaponItem.weapon_id.Value);

                // Restarting here makes every redraw reset the countdown with fresh data.
                if (m_timerRoutine != null)
                    StopCoroutine(m_timerRoutine);
                m_timerRoutine = StartCoroutine(UpdateTimeAndPrice());
            }
        }

        //--------------------------------------------------------------------------------
        IEnumerator UpdateTimeAndPrice()
        {
            // Turned back on each time because running out of time hides the timer.
            m_timer.gameObject.SetActive(true);
            while (true)
            {
                // The upgrade was cleared elsewhere, so the view is redrawn into the wait state
                // and this loop ends.
                if (RcClient.Instance.Rc.ActiveUpgrade == null)
                {
                    UpdateView();
                    break;
                }

                int iFullTime = WeaponUpgradesInfo.CalcTimeSeconds(m_weaponItem, RcClient.Instance.Rc.ActiveUpgrade.UpgradeType);
                // Elapsed time is the whole seconds since the server response plus TimeDiff. For
                // example, with a full time of 600, TimeDiff 100 and 50 seconds since the
                // response, 450 seconds remain and the bar is filled to (50+100)/600 = 0.25.
                int iSelectDiff = (int)(Time.time - RcClient.Instance.Rc.ActiveUpgrade.ResponceTime);
                int iEndTimeSec = iFullTime - iSelectDiff - RcClient.Instance.Rc.ActiveUpgrade.TimeDiff;
                if (iEndTimeSec >= 0)
                {
                    m_progress.fillAmount = ((float)iSelectDiff + (float)RcClient.Instance.Rc.ActiveUpgrade.TimeDiff) / (float)iFullTime;
                    m_timer.text = Game.Time2Str(iEndTimeSec);
                    m_price.text = WeaponUpgradesInfo.CalcEndPrice(m_weaponItem, RcClient.Instance.Rc.ActiveUpgrade.UpgradeType, iSelectDiff + RcClient.Instance.Rc.ActiveUpgrade.TimeDiff).ToString();
                }
                else
                {
                    m_timer.gameObject.SetActive(false);
                    // Once the time has passed, the timer is hidden and one end request is sent
                    // with a false flag. Its response redraws the widget, and the loop stops so
                    // the request is not sent again.
                    Cl2Rc_TryEndUpgrade.SendRequest(RcClient.Instance.Rc, RcClient.Instance.Rc.ActiveUpgrade.UpgradeType, RcClient.Instance.Rc.ActiveUpgrade.ItemId, false, Responce_TryEndUpgrade);
                    break;
                }
                

                yield return new WaitForSeconds(1.0f);
            }
        }

        //--------------------------------------------------------------------------------
        void Responce_TryEndUpgrade(MMO.Common.IOperationHandler handler, EOpRet retCode)
        {
            UpdateView();
        }

        //--------------------------------------------------------------------------------
        void Update()
        {

        }
	}
}
