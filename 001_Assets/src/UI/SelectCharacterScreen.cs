/*
 * Drives the post-login main menu: it builds a 3D preview of the stored vehicle with its equipped
 * weapons and hat, switches between the main, garage, arsenal, weapons and social pages, and turns
 * group readiness into start, ready or not-ready buttons. Start subscribes to three events on the
 * shared RcClient connection (group state, server questions, box releases), and OnDestroy removes
 * each one, so any new subscription needs a matching removal there. Update checks the connection
 * every frame, goes to the Start scene on disconnect, and works out the button state again from
 * the group member list. Coroutines started in Start wait for in-app purchases and ads to become
 * ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MMO.Client.Unity;
using MMO.Client.Unity.Reseption;
using MMO.Client.Unity.Operations;
using Core;
using MMO.Common.NetData;
using MMO.Common.Operations;
using StaticData;

namespace UI
{
	public class SelectCharacterScreen : MonoBehaviour
	{
		public Text					m_playerName;
		public Transform			m_optionsDlgPref;
		public Transform			m_changeNameDlg;
		public BuyCoinsDlg			m_buyGoldsDlgPref;
		public Social.SocialDlg 	m_social;
		public Transform 			m_header;
		public Arsenal.ArsenalView 	m_arsenal;
        public Garage.GarageView    m_garage;
		public MechSetup.SetupWeapons m_weaponsPage;
		

		 public Transform 			m_mainPage;
		public Transform			m_garagePage;
		public Transform			m_tankPivot;
		public Transform			m_socialDlg;
		public Transform			m_rateUsDlg;
		public Transform			m_customGameDlg;
		public Transform			m_clansDlg;
		public Transform            m_ourAdsBanner;

		public Button				m_startBtn;
		public Button				m_readyBtn;
		public Button				m_notReadyBtn;

		public GameObject x2bonus;
		public ServerQuestionMessage m_serverQuestionDlg;

		public BundleDlg dlgBundle;
		public Bundles pnlBundles;

		public Boxes.OpenBoxDlg.Dialog m_openBox;

		/// <summary>
		/// Starts as START, so the first SetButtonsState(START) call changes nothing and the
		/// buttons keep whatever visibility the scene gives them.
		/// </summary>
		private StartButtonsState m_buttonsState = StartButtonsState.START;


		private bool 				m_bShowOptions;

		private EGarageScreenState	m_eState;

		/// <summary>
		/// Idle-animation clock in seconds. Update cycles it from -1 up to just past 5, so a random
		/// idle is picked about every six seconds.
		/// </summary>
		private float				m_idleAnimation;

        public LevelObjects.TankView CurrVehicleView
        {
            get
            {
                return m_currSelectedTankView;
            }
        }

        public int SelectedVehicle
        {
            get
            {
                return LocalStorage.Instance.m_selectedMech;
            }
            // Writes the selection to LocalStorage and saves at once, so it survives a restart.
            // The preview is not rebuilt here.
            set
            {
                LocalStorage.Instance.m_selectedMech = value;
                LocalStorage.Instance.Save();
            }
        }

		private Transform			m_optionsDlg;

		private LevelObjects.TankView m_currSelectedTankView;

		/// <summary>
		/// Rebuilds the preview from scratch. It destroys the old view, creates one for iId under
		/// m_tankPivot, and resets it to weapon type 0 with animator layer 1 weighted to zero. Then
		/// each slot gets its equipped weapon and the stored hat is applied. OnPressBack and the
		/// starter-pack purchase call this so equipment changes show up.
		/// </summary>
		public void ChangePreviewTank(int iId)
		{
            if (m_currSelectedTankView != null)
            {
                GameObject.Destroy(m_currSelectedTankView.gameObject);
            }

            m_currSelectedTankView = LevelObjects.Factory.Instance.InstanceTankView(iId, m_tankPivot);
            m_currSelectedTankView.transform.localScale = Vector3.one;
            m_currSelectedTankView.m_animator.SetInteger("WeaponType_int", 0);
            m_currSelectedTankView.m_animator.SetLayerWeight(1, 0f);

            foreach (Core.Weapon.WeaponSlot slot in m_currSelectedTankView.m_weaponSlots)
            {
                // -1 means nothing is equipped for this slot type. Slots without m_visual get no
                // model either.
                int itemId = Reseption.RcClient.Instance.Rc.TryGetEquipSlotValue(slot.Type);
                if (itemId == -1)
                    continue;
                if (!slot.m_visual)
                    continue;

                item itemData = Reseption.RcClient.Instance.Rc.FindItem(itemId);
                // The item's weapon_id indexes Factory's m_weapons to get the view prefab.
                // SetParent with false, plus the zeroed local pose, puts the model exactly on the
                // slot.
                var weaponView = GameObject.Instantiate(LevelObjects.Factory.Instance.m_weapons[itemData.weapon_id.Value].m_viewPref);
                weaponView.transform.SetParent(slot.transform, false);
                weaponView.transform.localPosition = Vector3.zero;
                weaponView.transform.localRotation = Quaternion.identity;
                weaponView.Init(false);
            }

            m_currSelectedTankView.SetHat(LocalStorage.Instance.m_hatId);
        }

        /// <summary>
        /// True only for a non-negative id that is a key of the static weapon table. For example,
        /// -1, the empty-slot value, gives false.
        /// </summary>
        private bool IsValid(int id)
		{
			if (id < 0 || !StaticDb.Instance.weapon.ContainsKey(id))
				return false;
			return true;
		}

		/// <summary>
		/// Returns every sub-page to the main page and rebuilds the preview from the stored
		/// selection, so changes made in the garage or weapon pages show up.
		/// </summary>
		public void OnPressBack()
		{
			m_mainPage.gameObject.SetActive(true);
			m_rateUsDlg.gameObject.SetActive(false);
			m_socialDlg.gameObject.SetActive(false);
			m_garagePage.gameObject.SetActive(false);
            m_garage.gameObject.SetActive(false);
			m_weaponsPage.gameObject.SetActive(false);
			m_arsenal.gameObject.SetActive(false);
			m_eState = EGarageScreenState.eMAIN;

            ChangePreviewTank(LocalStorage.Instance.m_selectedMech);
       }

        public void OnOpenGarageAndSelectVehicle(int id)
        {
            OnOpenGarage();
        }

        public void OnOpenGarage()
        {
            m_rateUsDlg.gameObject.SetActive(false);
            m_socialDlg.gameObject.SetActive(false);
            m_mainPage.gameObject.SetActive (false);
            m_garagePage.gameObject.SetActive (true);
            m_eState = EGarageScreenState.eGARAGE;
        }

        /// <summary>
        /// Hides both pages without showing another one; only the customize state is recorded.
        /// </summary>
        public void OnOpenCastomize()
		{
			m_mainPage.gameObject.SetActive(false);
			m_garagePage.gameObject.SetActive(false);

			m_eState = EGarageScreenState.eCASTOMIZE;
		}

		public void OnPressOpenBuyWeapons()
		{
			m_mainPage.gameObject.SetActive(false);
			m_weaponsPage.gameObject.SetActive(true);
		}

		public void OnPressOpenFb()
		{
			m_socialDlg.gameObject.SetActive(true);
		}

		public void OnOpenChangeNameDlg()
		{
			m_changeNameDlg.gameObject.SetActive(true);
		}

		public void OnCloseChangeNameDlg()
		{
			m_changeNameDlg.gameObject.SetActive(false);
		}

		/// <summary>
		/// Each call creates a new options dialog. Update clears m_bShowOptions once that instance
		/// has been destroyed.
		/// </summary>
		public void OnShowOptionsDlg()
		{
			m_optionsDlg = Instantiate(m_optionsDlgPref);
			m_optionsDlg.SetParent(transform, false);
			m_bShowOptions = true;

        }

		public void OnPressShowSocialBtn()
		{
			// Toggles by activeInHierarchy, so the dialog counts as hidden while any parent is
			// inactive and the press activates it.
			m_social.gameObject.SetActive(!m_social.gameObject.activeInHierarchy);
		}

		public void OnPressBackSocialBtn()
		{
			m_header.gameObject.SetActive(true);
			m_social.gameObject.SetActive(false);
		}

		/// <summary>
		/// Toggles the local player's readiness: it finds this account among the group members and
		/// requests the opposite of its current ready flag. Outside a group it does nothing.
		/// </summary>
		public void OnPressStartReady()
		{
			if(Reseption.RcClient.Instance.Rc.Group != null)
			{
				foreach(MMO.Client.Unity.Reseption.Group.MemberInfo info in Reseption.RcClient.Instance.Rc.Group.Members)
				{
					if(info == null)
						continue;

					if(info.accountId != Reseption.RcClient.Instance.Rc.AccountId)
						continue;

					if(info.ready)
					{
						MMO.Client.Unity.Operations.Cl2Rc_GroupAction.SendRequest(Reseption.RcClient.Instance.Rc, EGroupAction.ACTION_NOT_READY, null);
					}
					else
					{
						MMO.Client.Unity.Operations.Cl2Rc_GroupAction.SendRequest(Reseption.RcClient.Instance.Rc, EGroupAction.ACTION_READY, null);
					}
				}
			}
		}

		void Start()
		{
            Utils.Analytics.AnalyticsManager.Instance.Init(Reseption.RcClient.Instance.Rc.AccountId.ToString());

			Reseption.RcClient.Instance.Rc.OnChangeGroupState += OnChangeGroupState;
			if(Reseption.RcClient.Instance.Rc.Group != null)
			{
				// Entering this screen while in a group resets this player to not ready.
				MMO.Client.Unity.Operations.Cl2Rc_GroupAction.SendRequest(Reseption.RcClient.Instance.Rc, EGroupAction.ACTION_NOT_READY, null);
			}
			
            System.GC.Collect();
            ChangePreviewTank(LocalStorage.Instance.m_selectedMech);
            m_playerName.text = Core.Game.Instance.LocalizeString(Rc.Instance.UserName);
            LevelObjects.Factory.Instance.Cleanup();
            System.GC.Collect();
            Utils.Analytics.AnalyticsManager.Instance.SetCurrentScreen("SelectCharacterScreen", "SelectCharacterScreen:MAIN");

            // Launch counter for the rate-us dialog. Stored values 0 to 6 only count up. On
            // reading 7 (the eighth visit) the dialog opens and the counter is stored as -99, so
            // it opens again on the 107th visit after that.
            int times = PlayerPrefs.GetInt("rateus", 0);
            if (times > 6)
            {
                m_rateUsDlg.gameObject.SetActive(true);
                times = -100;
            }
            times++;
            PlayerPrefs.SetInt("rateus", times);
            PlayerPrefs.Save();

            // A question already waiting in Tasks is taken off the list and shown now. Later ones
            // arrive through the event subscribed below, and ServerQuestionMessage works through
            // any that remain.
            if (Reseption.RcClient.Instance.Rc.Tasks != null && Reseption.RcClient.Instance.Rc.Tasks.Count > 0)
            {
                var data = Reseption.RcClient.Instance.Rc.Tasks[0];
                Reseption.RcClient.Instance.Rc.Tasks.Remove(data);
                OnServerQuestionTask(data);
            }
            Reseption.RcClient.Instance.Rc.OnServerQuestionTask += OnServerQuestionTask;
            Reseption.RcClient.Instance.Rc.onReleaseBox += OnReleaseBox;

            if (dlgBundle.gameObject.activeSelf)
                dlgBundle.gameObject.SetActive(false);
            // The bundles panel is first set up with -1 ids and DateTime.MinValue. It is set again
            // with the starter and rotating bundle ids and end times when GetBundles answers.
            pnlBundles.Init(-1, DateTime.MinValue, -1, DateTime.MinValue);
            StartCoroutine(InitIAP());
            StartCoroutine(ShowADS());

            // The x2 badge shows unless all five x20 sale flags are set; any single false flag
            // shows it.
            x2bonus.SetActive(!(Reseption.RcClient.Instance.Rc.Sales.small_x20 && Reseption.RcClient.Instance.Rc.Sales.medium_x20 && Reseption.RcClient.Instance.Rc.Sales.big_x20 && Reseption.RcClient.Instance.Rc.Sales.big2_x20 && Reseption.RcClient.Instance.Rc.Sales.ultra_x20));

            Rc.Instance.GetBundles(delegate (MMO.Common.IOperationHandler handler, MMO.Common.EOpRet retCode)
            {
                pnlBundles.Init(Reseption.RcClient.Instance.Rc.StarterBundle.id, Reseption.RcClient.Instance.Rc.StarterBundle.endtime, Reseption.RcClient.Instance.Rc.RotateBundle.id, Reseption.RcClient.Instance.Rc.RotateBundle.endtime);
            });
        }

        /// <summary>
        /// Checks every 0.1 s until IAP reports itself initialized, then calls CompliteAllPurchase
        /// once and ends.
        /// </summary>
        private IEnumerator InitIAP()
        {
            Utils.IAP.Instance.Init();
            m_inapp = Utils.IAP.Instance;

            while (true)
            {
                if (!m_inapp.IsInitialized())
                {
                    yield return new WaitForSeconds(0.1f);
                    continue;
                }

                m_inapp.CompliteAllPurchase();
                yield break;
            }
        }

        private void OnServerQuestionTask(Rc2Cl_QuestionTask task)
        {
            m_serverQuestionDlg.Show(task.m_text, task.m_guid);
        }

        private void OnReleaseBox(MMO.Common.Operations.Cl2Rc_TryReleaseBox.Response responce)
        {
            // The box dialog is filled from the server response before it is activated.
            m_openBox.Init(responce);
            m_openBox.gameObject.SetActive(true);
        }

		/// <summary>
		/// Removes the three handlers Start adds to the shared client, so none of those events
		/// reaches this screen after it is destroyed.
		/// </summary>
		void OnDestroy()
		{
			Reseption.RcClient.Instance.Rc.OnChangeGroupState -= OnChangeGroupState;
            Reseption.RcClient.Instance.Rc.OnServerQuestionTask -= OnServerQuestionTask;
            Reseption.RcClient.Instance.Rc.onReleaseBox -= OnReleaseBox;
        }

        /// <summary>
        /// Any other group state is ignored here.
        /// </summary>
        public void OnChangeGroupState(Rc2Cl_ChangeGroupState data)
		{
			if(data.m_state == 6)
			{
				Application.LoadLevel("Lobby");
			}
		}

		public void OnPressStartBtn()
		{
			OnPressStartDeathmatch();
		}

		private void LoadMapDelayed()
		{
			Application.LoadLevel("Map");
		}

		/// <summary>
		/// There are three paths. When IsAppleReviw is true, it sets up a local game against
		/// localhost, locks the start button and loads Map one second later. With no group, it goes
		/// to the Lobby scene. In a group, only the first member can start, and the run request is
		/// sent only if at least one member, the first one included, is ready.
		/// </summary>
		public void OnPressStartDeathmatch()
		{
			NetSettings.IsLocalGame = false;
			if(Game.Instance.IsAppleReviw())
			{
				Core.GameSettings settings = new Core.GameSettings();
				NetSettings.IsLocalGame = true;
				settings.ServerAddress = "localhost";
				settings.ApplicationName = "MMO";
				Game.Instance.Init(settings);
				// Invoke finds the method by its name string, so renaming LoadMapDelayed stops
				// this delayed load without a compile error.
				Invoke("LoadMapDelayed", 1f);
				m_startBtn.interactable = false;
			}
			else
			if(Reseption.RcClient.Instance.Rc.Group == null)
			{
				Application.LoadLevel("Lobby");
			}
			else
			{
				bool bMy = false;
				var members = Reseption.RcClient.Instance.Rc.Group.Members;
				// members[0] is treated as the group leader; for any other account the press does
				// nothing.
				if(members[0].accountId == Reseption.RcClient.Instance.Rc.AccountId)
				{
					bMy = true;
				}
				if(!bMy)
					return;
				bool bAnyReady = false;
				foreach(MMO.Client.Unity.Reseption.Group.MemberInfo info in members)
				{
					if(info == null)
						continue;
					
					if(info.ready)
					{
						bAnyReady = true;
					}
				}
				if(bAnyReady)
				{
					MMO.Client.Unity.Operations.Cl2Rc_GroupAction.SendRequest(Reseption.RcClient.Instance.Rc, EGroupAction.ACTION_RUN, null);
				}
			}
		}

		public void OnChangePlayerName()
		{
			m_playerName.text = Game.Instance.LocalizeString(Rc.Instance.UserName);
		}

		private BuyCoinsDlg 		m_buydlg;

		public void OnPressShowBuyGoldsDlg()
		{
			
			// Created on first use and kept, so later presses reuse the same dialog.
			if(m_buydlg == null)
			{
				m_buydlg = GameObject.Instantiate(m_buyGoldsDlgPref);
				m_buydlg.transform.SetParent(transform, false);
			}
			m_buydlg.gameObject.SetActive(true);
		}

		public void OnPressOpenCustomGameDlg()
		{
			m_customGameDlg.gameObject.SetActive(true);
		}

		public void OnPressOpenClansDlg()
		{
			m_clansDlg.gameObject.SetActive(true);
		}

		public void OnPressArsenal()
		{
			m_mainPage.gameObject.SetActive(false);
			m_arsenal.gameObject.SetActive(true);
		}

		public void OnPressGarage()
		{
			m_mainPage.gameObject.SetActive(false);
			m_garage.gameObject.SetActive(true);
		}

		private Utils.IAP m_inapp;

		/// <summary>
		/// Runs only when the AdsShowOnStart remote setting allows it (it defaults to true) and the
		/// user is not VIP. It checks every 0.1 s for a start ad and stops as soon as one is shown.
		/// Once more than a second has passed and NoAdsCount is above 2, it instead shows the
		/// game's own banner, if AdsOurBanners allows, and stops. While neither happens it keeps
		/// checking.
		/// </summary>
		private System.Collections.IEnumerator ShowADS()
		{
			bool show = UnityEngine.RemoteSettings.GetBool("AdsShowOnStart", true);
			if (show)
			{
				if (!Utils.IAP.IsVipUser())
				{
                    float startTime = Time.time;
                    for (;;)
					{ 
						if (Utils.AdsManager.Instance.IsReady() && Utils.AdsManager.Instance.ShowInStart())
						{
							yield break;
						}
				
						yield return new UnityEngine.WaitForSeconds(0.1f);

						if (UnityEngine.Time.time - startTime > 1f && Utils.AdsManager.Instance.NoAdsCount > 2)
						{
							bool showOurBanners = UnityEngine.RemoteSettings.GetBool("AdsOurBanners", true);
							if (showOurBanners)
							{
								m_ourAdsBanner.gameObject.SetActive(true);
								Utils.Analytics.AnalyticsManager.Instance.OnShowOurBanner();
							}
							break;
						}
					}
				}
			}
		}

        /// <summary>
        /// Acts only on a change. It hides all three buttons and then shows the one for the new
        /// state; MEMBERS_NOT_READY leaves all three hidden.
        /// </summary>
        private void SetButtonsState(StartButtonsState state)
        {
            if (state != m_buttonsState)
            {
                m_buttonsState = state;
                m_startBtn.gameObject.SetActive(false);
                m_readyBtn.gameObject.SetActive(false);
                m_notReadyBtn.gameObject.SetActive(false);
                switch (m_buttonsState)
                {
                    case StartButtonsState.START:
                        m_startBtn.gameObject.SetActive(true);
                        break;
                    case StartButtonsState.READY:
                        m_readyBtn.gameObject.SetActive(true);
                        break;
                    case StartButtonsState.NOT_READY:
                        m_notReadyBtn.gameObject.SetActive(true);
                        break;
                    case StartButtonsState.MEMBERS_NOT_READY:
                        break;
                }
            }
        }

		void Update()
		{
            // Checked every frame, so a dropped connection returns to the Start scene from any
            // page of this screen.
            if (Reseption.RcClient.Instance.Rc.ConnectState == ERcConnectState.DISCONNECT)
            {
                Application.LoadLevel("Start");
            }

			// members[0] counts as the leader. A leader who is not ready sees READY. A ready
			// leader sees START once every non-null member is ready, and otherwise sees no button.
			// Other members see READY or NOT_READY according to their own flag. Without a group,
			// the state is START.
			if(Reseption.RcClient.Instance.Rc.Group != null)
			{
				var members = Reseption.RcClient.Instance.Rc.Group.Members;

				if(members[0].accountId == Reseption.RcClient.Instance.Rc.AccountId)
				{
					if(!members[0].ready)
					{
						SetButtonsState(StartButtonsState.READY);
						// This return also skips the options-dialog check and the idle animation
						// for this frame.
						return;
					}
					else
					{
						bool bAllReady = true;
						foreach(MMO.Client.Unity.Reseption.Group.MemberInfo info in members)
						{
							if(info == null)
								continue;
							
							if(!info.ready)
							{
								bAllReady = false;
							}
						}
						if(bAllReady)
						{
							SetButtonsState(StartButtonsState.START);
						}
						else
						{
							SetButtonsState(StartButtonsState.MEMBERS_NOT_READY);
						}
					}
				}
				else
				{
					foreach(MMO.Client.Unity.Reseption.Group.MemberInfo info in members)
					{
						if(info == null)
							continue;
						
						if(info.accountId == Reseption.RcClient.Instance.Rc.AccountId)
						{
							if(!info.ready)
							{
								SetButtonsState(StartButtonsState.READY);
							}
							else
							{
								SetButtonsState(StartButtonsState.NOT_READY);
							}
						}
					}
				}
			}
			else
			{
				SetButtonsState(StartButtonsState.START);
			}

			if(m_bShowOptions)
			{
				// In Unity, a destroyed dialog compares equal to null, which is how closing it is
				// detected.
				if(m_optionsDlg == null)
				{
					m_bShowOptions = false;
				}
			}

			// The clock climbs to just over 5, a random Idle_Anim from 0 to 4 is set, and the
			// clock jumps to -1. Half a second later, while the clock is between -0.5 and 0,
			// Idle_Anim is set back to 0 each frame. Then the clock climbs again, about six
			// seconds per cycle.
			m_idleAnimation += Time.deltaTime;
			if(m_idleAnimation > 5f)
			{
				m_idleAnimation = -1;
				m_currSelectedTankView.m_animator.SetInteger("Idle_Anim", UnityEngine.Random.Range(0, 5));
			}
			else if(m_idleAnimation < 0 && m_idleAnimation > -0.5f)
			{
				m_currSelectedTankView.m_animator.SetInteger("Idle_Anim", 0);
			}
		}
	}
}
