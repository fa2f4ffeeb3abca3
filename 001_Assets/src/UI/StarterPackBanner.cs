/*
 * Runs a time-limited sale banner for one of two packs. OnEnable hides it, picks the pack's store
 * product, and shows the price now or once IAP finishes initializing. It makes the banner visible
 * only inside the pack's window of account age, which is AccountCreateSecondsTime plus seconds
 * since LoginTime. AnimateTimer then counts down once a second and hides the banner when the
 * window closes, and a successful purchase equips the returned items and refreshes the root
 * screen's preview.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MMO.Client.Unity.Reseption;
using Core;
using MMO.Client.Unity.Operations;
using MMO.Common.NetData;
using MMO.Common.Operations;

namespace UI
{
	public enum ESalePackType
	{
		ePIRATE,
		eFREEDOM,
		eCOUNT
	}

	public class StarterPackBanner : MonoBehaviour
	{
		public SelectCharacterScreen m_root;

		public Text m_price;
		public Text m_time;

		public CanvasGroup m_canvasGroup;

		public ESalePackType m_packType;

        /// <summary>
        /// 86400 seconds, or 24 hours. The pirate pack runs while account age is under this; the
        /// freedom pack runs between this and three times this (259200).
        /// </summary>
        private static int s_promoTime = 86400;

        private Utils.IAP m_inapp;

        /// <summary>
        /// Reads Utils.IAP.Instance when the component is constructed. OnEnable sets the name again
        /// from m_packType.
        /// </summary>
        private string m_productName = Utils.IAP.Instance.STARTER_PACK;


        private void OnIapInitComplete(bool sucess)
		{
			if (sucess)
			{
				this.m_price.text = this.m_inapp.GetPrice(this.m_productName);
			}
		}

		public void OnPressBuy()
		{
			this.m_inapp.onOperationComplete += OnCompeteBuy;
			this.m_inapp.TryBuy(this.m_productName);
		}

		/// <summary>
		/// On a successful BuyGolds response, this equips the helmet and heal instances that the
		/// response returns and rebuilds the preview as each equip request answers. It then sets
		/// only the banner's alpha to zero.
		/// </summary>
		private void OnCompeteBuy(MMO.Common.IOperationHandler handler)
		{
			var golds = handler as MMO.Client.Unity.Operations.Cl2Sv_BuyGolds.Handler;
			if (golds != null && golds.Response.m_bSuccess)
			{
				MMO.Client.Unity.Operations.Cl2Rc_TryChangeEquipSlot.SendRequest(Reseption.RcClient.Instance.Rc, string.Empty, golds.Response.m_helmetInstanceId, (MMO.Common.IOperationHandler h, MMO.Common.EOpRet ret) =>
				{
					this.m_root.ChangePreviewTank(this.m_root.SelectedVehicle);
				});
				MMO.Client.Unity.Operations.Cl2Rc_TryChangeEquipSlot.SendRequest(Reseption.RcClient.Instance.Rc, string.Empty, golds.Response.m_healInstanceId, (MMO.Common.IOperationHandler h, MMO.Common.EOpRet ret) =>
				{
					this.m_root.ChangePreviewTank(this.m_root.SelectedVehicle);
				});
				this.m_canvasGroup.alpha = 0f;
			}
		}

		private void OnEnable()
		{
			this.m_canvasGroup.alpha = 0f;
			this.m_canvasGroup.blocksRaycasts = false;
			this.m_canvasGroup.interactable = false;
			foreach (StaticData.item item in Reseption.RcClient.Instance.Rc.Items)
			{
				// For the pirate pack, owning any item with weapon_id 34 ends OnEnable here, so
				// the banner stays hidden and no timer starts.
				if (this.m_packType == ESalePackType.ePIRATE && item.weapon_id.Value == 34)
				{
					return;
				}
			}
			if (this.m_packType == ESalePackType.ePIRATE)
			{
				this.m_productName = Utils.IAP.Instance.STARTER_PACK;
			}
			else
			{
				this.m_productName = Utils.IAP.Instance.FREEDOM_PACK;
			}
			this.m_inapp = Utils.IAP.Instance;
			if (this.m_inapp.Inited)
			{
				this.m_price.text = this.m_inapp.GetPrice(this.m_productName);
			}
			else
			{
				this.m_inapp.onInitComplite += OnIapInitComplete;
			}
			if (this.m_packType == ESalePackType.ePIRATE)
			{
				int timeDiff = (int)(UnityEngine.Time.time - Reseption.RcClient.Instance.Rc.LoginTime);
				if ((float)StarterPackBanner.s_promoTime > (float)Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + (float)timeDiff)
				{
					this.m_canvasGroup.alpha = 1f;
					this.m_canvasGroup.blocksRaycasts = true;
					this.m_canvasGroup.interactable = true;
				}
			}
			else
			{
				int timeDiff = (int)(UnityEngine.Time.time - Reseption.RcClient.Instance.Rc.LoginTime);
				// Example: an account age of 100000 s is past 86400 and under 259200, so the
				// freedom pack shows while the pirate pack stays hidden.
				if ((float)StarterPackBanner.s_promoTime < (float)Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + (float)timeDiff && (float)StarterPackBanner.s_promoTime * 3f > (float)Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + (float)timeDiff)
				{
					this.m_canvasGroup.alpha = 1f;
					this.m_canvasGroup.blocksRaycasts = true;
					this.m_canvasGroup.interactable = true;
				}
			}
			base.StartCoroutine(this.AnimateTimer());
		}

		/// <summary>
		/// Starts even when OnEnable left the banner hidden, and stops on the first tick past the
		/// window. Example: 100000 s into the freedom window leaves 259200 - 100000 = 159200 s,
		/// shown as 44:13:20.
		/// </summary>
		private IEnumerator AnimateTimer()
		{
			while (true)
			{
				int timeDiff = (int)(UnityEngine.Time.time - Reseption.RcClient.Instance.Rc.LoginTime);
				if (this.m_packType == ESalePackType.ePIRATE)
				{
					if ((float)StarterPackBanner.s_promoTime < (float)Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + (float)timeDiff)
					{
						this.m_canvasGroup.alpha = 0f;
						this.m_canvasGroup.blocksRaycasts = false;
						this.m_canvasGroup.interactable = false;
						break;
					}
					this.m_time.text = this.Time2Str(StarterPackBanner.s_promoTime - (Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + timeDiff));
				}
				else
				{
					if ((float)StarterPackBanner.s_promoTime * 3f < (float)Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + (float)timeDiff)
					{
						this.m_canvasGroup.alpha = 0f;
						this.m_canvasGroup.blocksRaycasts = false;
						this.m_canvasGroup.interactable = false;
						break;
					}
					this.m_time.text = this.Time2Str(StarterPackBanner.s_promoTime * 3 - (Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + timeDiff));
				}
				yield return new UnityEngine.WaitForSeconds(1f);
			}
			yield break;
		}

		/// <summary>
		/// Hours are not padded, minutes are padded only when hours are shown, and seconds are
		/// always padded. For example, 3725 gives 1:02:05, 65 gives 1:05, and 5 gives 0:05.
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
				iCurr %= 3600;
			}
			if (iCurr >= 60)
			{
				iMin = iCurr / 60;
				iCurr %= 60;
			}
			iSec = iCurr;
			string res = string.Empty;
			if (iHour > 0)
			{
				res = iHour.ToString() + ":";
			}
			if (iMin < 10 && iHour > 0)
			{
				res = res + "0" + iMin.ToString() + ":";
			}
			else
			{
				res = res + iMin.ToString() + ":";
			}
			if (iSec < 10)
			{
				if (iMin > 0 || iHour > 0)
				{
					res = res + "0" + iSec.ToString();
				}
				else
				{
					res = res + "0" + iSec.ToString();
				}
			}
			else
			{
				res += iSec.ToString();
			}
			return res;
		}
	}

}
