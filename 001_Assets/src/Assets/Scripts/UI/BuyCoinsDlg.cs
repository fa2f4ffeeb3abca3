/*
 * Runs a three-page shop for in-app money packs, gold bought with money, and boxes. Each page is
 * switched by showing its object and disabling its own tab button. Money packs go through the IAP
 * singleton, and OnCompeteBuy listens for its completion event to mark per-pack sale flags on the
 * player's Rc.Sales. OnEnable redraws the store prices and uses those flags to pick which bonus
 * panel (x20, x15 or x10) each pack shows. Gold and box purchases check the player's money locally
 * first and fall back to the money page when it is short.
 */
using Core;
using EntryPoint;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common;
using MMO.Common.Operations;
using Reseption;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Utils;
namespace UI
{
	public class BuyCoinsDlg : MonoBehaviour
	{
		public Text m_smallPrice;

		public Text m_mediumPrice;

		public Text m_bigPrice;

		public Text m_big2xPrice;

		public Text m_ultimatePrice;

		public Transform m_buyMoneyDlg;

		public Transform m_buyGoldsDlg;

		public Transform m_buyBoxDlg;

		public Button m_buyMoneyBtn;

		public Button m_buyGoldsBtn;

		public Button m_buyBoxBtn;

		/// <summary>
		/// Indexed by box id minus 4, so box id 4 uses element 0 and box id 5 uses element 1;
		/// OnEnable hides every element.
		/// </summary>
		public BoxInfoDlg[] m_boxInfoDlg;

		/// <summary>
		/// Each pack has three bonus panels, and OnEnable leaves exactly one of them active per
		/// pack, chosen from that pack's x20 and x15 sale flags.
		/// </summary>
		[Space(15f)]
		public GameObject pnlSmall_x10;

		public GameObject pnlSmall_x15;

		public GameObject pnlSmall_x20;

		[Space(5f)]
		public GameObject pnlMedium_x10;

		public GameObject pnlMedium_x15;

		public GameObject pnlMedium_x20;

		[Space(5f)]
		public GameObject pnlBig_x10;

		public GameObject pnlBig_x15;

		public GameObject pnlBig_x20;

		[Space(5f)]
		public GameObject pnlBig2_x10;

		public GameObject pnlBig2_x15;

		public GameObject pnlBig2_x20;

		[Space(5f)]
		public GameObject pnlUltra_x10;

		public GameObject pnlUltra_x15;

		public GameObject pnlUltra_x20;

		private int m_iCount;

		/// <summary>
		/// Assigned in OnEnable, so OnPressBuyMoney relies on the dialog having been enabled at
		/// least once.
		/// </summary>
		private Utils.IAP m_inapp;

		/// <summary>
		/// Can be null when the scene has no SelectCharacterScreen; OnCompeteBuy checks it before
		/// use.
		/// </summary>
		private SelectCharacterScreen m_characterscreen;

		private void Start()
		{
			// The handler stays subscribed while the dialog is hidden, so a store purchase that
			// finishes after OnPressBuyMoney closes the dialog still updates the sale flags.
			// OnDestroy removes it so the singleton stops calling into a destroyed object.
			Utils.IAP.Instance.onOperationComplete += OnCompeteBuy;
			m_characterscreen = Object.FindObjectOfType<SelectCharacterScreen>();
		}

		private void OnDestroy()
		{
			Utils.IAP.Instance.onOperationComplete -= OnCompeteBuy;
		}

		public void OnPressExit()
		{
			base.gameObject.SetActive(value: false);
		}

		/// <summary>
		/// Same page state that OnEnable sets by default; the gold and box paths also land here
		/// when money is short.
		/// </summary>
		public void OnPressOpenMoneyPage()
		{
			m_buyMoneyDlg.gameObject.SetActive(value: true);
			m_buyGoldsDlg.gameObject.SetActive(value: false);
			m_buyBoxDlg.gameObject.SetActive(value: false);
			m_buyMoneyBtn.interactable = false;
			m_buyGoldsBtn.interactable = true;
			m_buyBoxBtn.interactable = true;
		}

		public void OnPressOpenGoldPage()
		{
			m_buyMoneyDlg.gameObject.SetActive(value: false);
			m_buyGoldsDlg.gameObject.SetActive(value: true);
			m_buyBoxDlg.gameObject.SetActive(value: false);
			m_buyMoneyBtn.interactable = true;
			m_buyGoldsBtn.interactable = false;
			m_buyBoxBtn.interactable = true;
		}

		public void OnPressOpenBoxPage()
		{
			m_buyMoneyDlg.gameObject.SetActive(value: false);
			m_buyGoldsDlg.gameObject.SetActive(value: false);
			m_buyBoxDlg.gameObject.SetActive(value: true);
			m_buyMoneyBtn.interactable = true;
			m_buyGoldsBtn.interactable = true;
			m_buyBoxBtn.interactable = false;
		}

		public void OnPressBuyBox(int boxId)
		{
			// m_customAction is set to OnBuyBox before FillDialog, so the info dialog has this
			// purchase path as its callback while it is open.
			m_boxInfoDlg[boxId - 4].m_customAction = OnBuyBox;
			m_boxInfoDlg[boxId - 4].FillDialog(-1, boxId);
			m_boxInfoDlg[boxId - 4].gameObject.SetActive(value: true);
		}

		public void OnBuyBox(int boxId)
		{
			// Cleared on both outcomes, so the callback serves a single purchase attempt.
			m_boxInfoDlg[boxId - 4].m_customAction = null;
			// Compares local money with the static box table's open cost. The request is sent only
			// when money covers it, and the dialog closes without waiting for the reply.
			if (RcClient.Instance.Rc.Money >= StaticDb.Instance.box[boxId].open_cost.Value)
			{
				MMO.Client.Unity.Operations.Cl2Rc_TryReleaseBox.SendRequest(RcClient.Instance.Rc, -1, boxId, null);
				base.gameObject.SetActive(value: false);
			}
			else
			{
				OnPressOpenMoneyPage();
			}
		}

		public void OnPressBuyGold(int iCount)
		{
			// Each known gold count has a fixed money cost checked locally: 2500 needs 250, 7500
			// needs 650, 25000 needs 2000, 75000 needs 5400 and 250000 needs 16500. A player who
			// is short is sent to the money page, while any count outside this list skips the
			// check and goes straight to the server.
			if (iCount == 2500 && RcClient.Instance.Rc.Money < 250)
			{
				OnPressOpenMoneyPage();
				return;
			}
			if (iCount == 7500 && RcClient.Instance.Rc.Money < 650)
			{
				OnPressOpenMoneyPage();
				return;
			}
			if (iCount == 25000 && RcClient.Instance.Rc.Money < 2000)
			{
				OnPressOpenMoneyPage();
				return;
			}
			if (iCount == 75000 && RcClient.Instance.Rc.Money < 5400)
			{
				OnPressOpenMoneyPage();
				return;
			}
			if (iCount == 250000 && RcClient.Instance.Rc.Money < 16500)
			{
				OnPressOpenMoneyPage();
				return;
			}
			// The dialog stays open until the reply. Only a successful response closes it and logs
			// a BuyGold analytics event with the count and the player's level, which is derived
			// from XP and sent as a string.
			MMO.Client.Unity.Reseption.Rc.Instance.TryBuyGold(iCount, delegate(IOperationHandler handler, EOpRet retCode)
			{
				if ((handler as MMO.Client.Unity.Operations.Cl2Sv_BuyGolds.Handler).Response.m_bSuccess)
				{
					base.gameObject.SetActive(value: false);
					string eventName = "BuyGold";
					Dictionary<string, object> eventParams = new Dictionary<string, object>();
					eventParams.Add("count", iCount);
					eventParams.Add("user_level", Game.Xp2LevelId(RcClient.Instance.Rc.Xp).ToString());
					Analytics.CustomEvent(eventName, eventParams);
				}
			});
		}

		public void OnPressBuyMoney(int iCount)
		{
			// Maps the pack size to a store product id, starting from the small pack. 1200, 2500,
			// 6500 and 14000 pick the medium, big, big 2x and ultra products; every other count,
			// 500 included, keeps the small one.
			string productId = m_inapp.GOLDS_PACK_SMALL;
			if (iCount == 1200)
			{
				productId = m_inapp.GOLDS_PACK_MEDIUM;
			}
			if (iCount == 2500)
			{
				productId = m_inapp.GOLDS_PACK_BIG;
			}
			if (iCount == 6500)
			{
				productId = m_inapp.GOLDS_PACK_BIG2X;
			}
			if (iCount == 14000)
			{
				productId = m_inapp.GOLDS_PACK_ULTRA;
			}
			// A count of 888 starts no purchase and leaves the dialog open.
			if (iCount != 888)
			{
				m_iCount = iCount;
				m_inapp.TryBuy(productId);
				// The dialog closes right after starting the store flow, and the result arrives
				// later through OnCompeteBuy.
				base.gameObject.SetActive(value: false);
			}
		}

		private void OnCompeteBuy(IOperationHandler handler)
		{
			MMO.Client.Unity.Operations.Cl2Sv_BuyGolds.Handler buyHandler = handler as MMO.Client.Unity.Operations.Cl2Sv_BuyGolds.Handler;
			// Only successful Cl2Sv_BuyGolds results are handled; any other handler type fails the
			// cast, becomes null and is ignored.
			if (buyHandler == null || !buyHandler.Response.m_bSuccess)
			{
				return;
			}
			// The credited pack size is recovered from the session token and the request token
			// rather than from the count the player pressed. For each pack, the first successful
			// purchase sets the x20 flag, the second sets x15, and later ones change nothing; an
			// amount outside the five cases sets no flag.
			switch (MMO.Common.Utils.Shop.GetMoneyFromHash(MMO.Client.Unity.Reseption.Rc.Instance.Token, buyHandler.Request.m_strToken))
			{
			case 500:
				if (!RcClient.Instance.Rc.Sales.small_x20)
				{
					RcClient.Instance.Rc.Sales.small_x20 = true;
				}
				else if (!RcClient.Instance.Rc.Sales.small_x15)
				{
					RcClient.Instance.Rc.Sales.small_x15 = true;
				}
				break;
			case 1200:
				if (!RcClient.Instance.Rc.Sales.medium_x20)
				{
					RcClient.Instance.Rc.Sales.medium_x20 = true;
				}
				else if (!RcClient.Instance.Rc.Sales.medium_x15)
				{
					RcClient.Instance.Rc.Sales.medium_x15 = true;
				}
				break;
			case 2500:
				if (!RcClient.Instance.Rc.Sales.big_x20)
				{
					RcClient.Instance.Rc.Sales.big_x20 = true;
				}
				else if (!RcClient.Instance.Rc.Sales.big_x15)
				{
					RcClient.Instance.Rc.Sales.big_x15 = true;
				}
				break;
			case 6500:
				if (!RcClient.Instance.Rc.Sales.big2_x20)
				{
					RcClient.Instance.Rc.Sales.big2_x20 = true;
				}
				else if (!RcClient.Instance.Rc.Sales.big2_x15)
				{
					RcClient.Instance.Rc.Sales.big2_x15 = true;
				}
				break;
			case 14000:
				if (!RcClient.Instance.Rc.Sales.ultra_x20)
				{
					RcClient.Instance.Rc.Sales.ultra_x20 = true;
				}
				else if (!RcClient.Instance.Rc.Sales.ultra_x15)
				{
					RcClient.Instance.Rc.Sales.ultra_x15 = true;
				}
				break;
			}
			// The character screen's x2bonus object stays visible while at least one pack still
			// has its x20 flag unset.
			if ((bool)m_characterscreen)
			{
				m_characterscreen.x2bonus.SetActive(!(RcClient.Instance.Rc.Sales.small_x20 && RcClient.Instance.Rc.Sales.medium_x20 && RcClient.Instance.Rc.Sales.big_x20 && RcClient.Instance.Rc.Sales.big2_x20 && RcClient.Instance.Rc.Sales.ultra_x20));
			}
		}

		private void OnEnable()
		{
			foreach (BoxInfoDlg boxInfoDlg in m_boxInfoDlg)
			{
				boxInfoDlg.gameObject.SetActive(value: false);
			}
			// Always reopens on the money page with every box info dialog hidden.
			m_buyMoneyDlg.gameObject.SetActive(value: true);
			m_buyGoldsDlg.gameObject.SetActive(value: false);
			m_buyBoxDlg.gameObject.SetActive(value: false);
			m_buyMoneyBtn.interactable = false;
			m_buyGoldsBtn.interactable = true;
			m_buyBoxBtn.interactable = true;
			m_inapp = Utils.IAP.Instance;
			m_smallPrice.text = m_inapp.GetPrice(Utils.IAP.Instance.GOLDS_PACK_SMALL);
			m_mediumPrice.text = m_inapp.GetPrice(Utils.IAP.Instance.GOLDS_PACK_MEDIUM);
			m_bigPrice.text = m_inapp.GetPrice(Utils.IAP.Instance.GOLDS_PACK_BIG);
			m_big2xPrice.text = m_inapp.GetPrice(Utils.IAP.Instance.GOLDS_PACK_BIG2X);
			m_ultimatePrice.text = m_inapp.GetPrice(Utils.IAP.Instance.GOLDS_PACK_ULTRA);
			// At most one pack shows its x15 panel. The chain checks packs from ultra down to
			// small and takes the first whose x20 flag is set and x15 flag unset, but only if no
			// larger pack already has x15 set. Once a tier passes the outer test, smaller tiers
			// are skipped even when the inner test fails. For example, with only small_x20 set,
			// the small pack shows x15.
			pnlSmall_x15.SetActive(value: false);
			pnlMedium_x15.SetActive(value: false);
			pnlBig_x15.SetActive(value: false);
			pnlBig2_x15.SetActive(value: false);
			pnlUltra_x15.SetActive(value: false);
			if (RcClient.Instance.Rc.Sales.ultra_x20 && !RcClient.Instance.Rc.Sales.ultra_x15)
			{
				pnlUltra_x15.SetActive(value: true);
			}
			else if (RcClient.Instance.Rc.Sales.big2_x20 && !RcClient.Instance.Rc.Sales.big2_x15)
			{
				if (!RcClient.Instance.Rc.Sales.ultra_x15)
				{
					pnlBig2_x15.SetActive(value: true);
				}
			}
			else if (RcClient.Instance.Rc.Sales.big_x20 && !RcClient.Instance.Rc.Sales.big_x15)
			{
				if (!RcClient.Instance.Rc.Sales.ultra_x15 && !RcClient.Instance.Rc.Sales.big2_x15)
				{
					pnlBig_x15.SetActive(value: true);
				}
			}
			else if (RcClient.Instance.Rc.Sales.medium_x20 && !RcClient.Instance.Rc.Sales.medium_x15)
			{
				if (!RcClient.Instance.Rc.Sales.ultra_x15 && !RcClient.Instance.Rc.Sales.big2_x15 && !RcClient.Instance.Rc.Sales.big_x15)
				{
					pnlMedium_x15.SetActive(value: true);
				}
			}
			else if (RcClient.Instance.Rc.Sales.small_x20 && !RcClient.Instance.Rc.Sales.small_x15 && !RcClient.Instance.Rc.Sales.ultra_x15 && !RcClient.Instance.Rc.Sales.big2_x15 && !RcClient.Instance.Rc.Sales.big_x15 && !RcClient.Instance.Rc.Sales.medium_x15)
			{
				pnlSmall_x15.SetActive(value: true);
			}
			// A pack shows x10 when its x20 flag is set and it is not the one showing x15, and it
			// shows x20 while that flag is unset. With only small_x20 set, the small pack
			// therefore shows x15 and every other pack shows x20.
			pnlSmall_x10.SetActive(RcClient.Instance.Rc.Sales.small_x20 && (RcClient.Instance.Rc.Sales.small_x15 || !pnlSmall_x15.activeSelf));
			pnlSmall_x20.SetActive(!RcClient.Instance.Rc.Sales.small_x20);
			pnlMedium_x10.SetActive(RcClient.Instance.Rc.Sales.medium_x20 && (RcClient.Instance.Rc.Sales.medium_x15 || !pnlMedium_x15.activeSelf));
			pnlMedium_x20.SetActive(!RcClient.Instance.Rc.Sales.medium_x20);
			pnlBig_x10.SetActive(RcClient.Instance.Rc.Sales.big_x20 && (RcClient.Instance.Rc.Sales.big_x15 || !pnlBig_x15.activeSelf));
			pnlBig_x20.SetActive(!RcClient.Instance.Rc.Sales.big_x20);
			pnlBig2_x10.SetActive(RcClient.Instance.Rc.Sales.big2_x20 && (RcClient.Instance.Rc.Sales.big2_x15 || !pnlBig2_x15.activeSelf));
			pnlBig2_x20.SetActive(!RcClient.Instance.Rc.Sales.big2_x20);
			pnlUltra_x10.SetActive(RcClient.Instance.Rc.Sales.ultra_x20 && (RcClient.Instance.Rc.Sales.ultra_x15 || !pnlUltra_x15.activeSelf));
			pnlUltra_x20.SetActive(!RcClient.Instance.Rc.Sales.ultra_x20);
		}
	}
}
