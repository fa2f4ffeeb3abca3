/*
 * Drives the garage screen, where the player browses vehicles on a skins page and hats on a hats
 * page, previews them on the current vehicle, and buys or equips them. Enabling or disabling the
 * object resets it to the skins page through OpenPage, which also resyncs the pending vehicle id
 * from m_root and starts a coroutine that eases the camera toward a preview position. List cells
 * call OnPressSelectVehicle or OnPressSelectHat to set the pending ids, and Update watches those
 * ids every frame to swap the preview tank and show or hide the select button. Purchases check the
 * local gold or money balance first and act only after the server reports success.
 */
using Core;
using LevelObjects;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using MMO.Common.NetData;
using Reseption;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Utils;
using Utils.Analytics;

namespace UI.Garage
{
  public class GarageView : MonoBehaviour
  {
    public SelectCharacterScreen m_root;
    public Transform m_tankViewPivot;
    public RectTransform m_content;
    public Transform m_selectButton;
    public Button m_btnSkins;
    public Button m_btnHats;
    public Transform m_charPlace;
    public RectTransform m_skinPage;
    public RectTransform m_hatPage;
    public Camera m_camera;
    /// <summary>
    /// Vehicle picked in the list but not yet applied; on the skins page it becomes the selected
    /// vehicle only through OnPressSelectCurrVehicle.
    /// </summary>
    private int m_selectVehicleId;
    private GarageView.EPage m_page;
    /// <summary>
    /// Custom item being previewed on the hats page; a negative id means no hat.
    /// </summary>
    private int m_selectCustomItemId;
    /// <summary>
    /// Captured in Start and restored in OnDisable, so the camera offset from the animation does
    /// not outlive the screen.
    /// </summary>
    private Vector3 m_startCameraPos;
    /// <summary>
    /// Last vehicle id Update handled; starting at -1 makes the first Update on the skins page
    /// refresh the preview and button even when the pending id is 0.
    /// </summary>
    private int m_oldSelectId = -1;

    /// <summary>
    /// Applies the pending choice for the active page: the skins page hands the vehicle id to
    /// m_root, and the hats page writes the hat id to local storage and saves at once.
    /// </summary>
    public void OnPressSelectCurrVehicle()
    {
      if (this.m_page == GarageView.EPage.SKINS)
      {
        this.m_root.SelectedVehicle = this.m_selectVehicleId;
      }
      else
      {
        LocalStorage.Instance.m_hatId = this.m_selectCustomItemId;
        LocalStorage.Instance.Save();
      }
    }

    public void OnPressBuyVehicle() => this.TryBuySelected();

    public void OnPressOpenSkins() => this.OpenPage(GarageView.EPage.SKINS);

    public void OnPressOpenHats() => this.OpenPage(GarageView.EPage.HATS);

    public void OpenPage(GarageView.EPage page)
    {
      this.m_page = page;
      // Switching pages throws away an unconfirmed vehicle pick by resetting it to the vehicle
      // already selected.
      this.m_selectVehicleId = this.m_root.SelectedVehicle;
      switch (page)
      {
        case GarageView.EPage.SKINS:
          this.m_skinPage.gameObject.SetActive(true);
          this.m_hatPage.gameObject.SetActive(false);
          this.m_btnSkins.interactable = false;
          this.m_btnHats.interactable = true;
          this.m_charPlace.gameObject.SetActive(true);
          // Re-previews the equipped hat, replacing any hat being tried on and re-evaluating the
          // select button.
          this.OnPressSelectHat(LocalStorage.Instance.m_hatId);
          this.StartAnimCamera();
          this.m_root.ChangePreviewTank(this.m_root.SelectedVehicle);
          break;
        case GarageView.EPage.HATS:
          this.m_skinPage.gameObject.SetActive(false);
          this.m_hatPage.gameObject.SetActive(true);
          this.m_btnSkins.interactable = true;
          this.m_btnHats.interactable = false;
          this.m_charPlace.gameObject.SetActive(true);
          this.OnPressSelectHat(LocalStorage.Instance.m_hatId);
          this.StartAnimCamera();
          this.m_root.ChangePreviewTank(this.m_root.SelectedVehicle);
          break;
      }
    }

    /// <summary>
    /// Stopping all coroutines first keeps a single camera loop running; Unity cannot start a
    /// coroutine on an inactive object, so nothing starts in that case.
    /// </summary>
    public void StartAnimCamera()
    {
      this.StopAllCoroutines();
      if (!this.gameObject.activeInHierarchy)
        return;
      this.StartCoroutine(this.AnimCameraTarget());
    }

    private IEnumerator AnimCameraTarget()
    {
      Vector3 targetPos = this.m_startCameraPos;
      // Both defined pages target local (0, 0, -10); the starting position is kept only for any
      // other page value.
      if (this.m_page == GarageView.EPage.HATS || this.m_page == GarageView.EPage.SKINS)
        targetPos = new Vector3(0.0f, 0.0f, -10f);
      while (true)
      {
        // Lerping by deltaTime * 3 moves about 5% of the remaining distance per frame at 60 fps (3
        // / 60), an ease-out with no fixed end. The loop ends only when StopAllCoroutines runs or
        // the object is disabled.
        this.m_camera.transform.localPosition = Vector3.Lerp(this.m_camera.transform.localPosition, targetPos, Time.deltaTime * 3f);
        yield return null;
      }
    }

    /// <summary>
    /// is_hard_price 0 prices the item in Golds and 1 in Money; a shortfall in the matching
    /// currency opens the buy-golds dialog instead of sending a request. On success the callback
    /// equips m_selectCustomItemId as it stands when the reply arrives, then logs the purchase.
    /// </summary>
    public void TryBuySelectedHat()
    {
      StaticData.custom_item Record = StaticDb.Instance.custom_item[this.m_selectCustomItemId];
      if (Record.is_hard_price.Value == 0 && Record.price.Value > RcClient.Instance.Rc.Golds)
      {
        this.m_root.OnPressShowBuyGoldsDlg();
      }
      else
      {
        if (Record.is_hard_price.Value == 1 && Record.price.Value > RcClient.Instance.Rc.Money)
        {
          this.m_root.OnPressShowBuyGoldsDlg();
          return;
        }
        Cl2Rc_TryBuyCustomItem.SendRequest(RcClient.Instance.Rc, Record.id.Value, (handler, retCode) =>
        {
          if (!(handler as Cl2Rc_TryBuyCustomItem.Handler).Response.m_success)
            return;
          LocalStorage.Instance.m_hatId = this.m_selectCustomItemId;
          LocalStorage.Instance.Save();
          AnalyticsManager.Instance.OnBuyHat(Record.name.Value, Record.price.Value, Record.is_hard_price.Value != 0, IAP.IsVipUser());
        });
      }
    }

    /// <summary>
    /// Same price checks and purchase request as the hat path; on success it stores the id as the
    /// parachute and logs a parachute event.
    /// </summary>
    public void TryBuySelectedParachute()
    {
      StaticData.custom_item Record = StaticDb.Instance.custom_item[this.m_selectCustomItemId];
      if (Record.is_hard_price.Value == 0 && Record.price.Value > RcClient.Instance.Rc.Golds)
      {
        this.m_root.OnPressShowBuyGoldsDlg();
      }
      else
      {
        if (Record.is_hard_price.Value == 1 && Record.price.Value > RcClient.Instance.Rc.Money)
        {
          this.m_root.OnPressShowBuyGoldsDlg();
          return;
        }
        Cl2Rc_TryBuyCustomItem.SendRequest(RcClient.Instance.Rc, Record.id.Value, (handler, retCode) =>
        {
          if (!(handler as Cl2Rc_TryBuyCustomItem.Handler).Response.m_success)
            return;
          LocalStorage.Instance.m_parachuteId = this.m_selectCustomItemId;
          LocalStorage.Instance.Save();
          AnalyticsManager.Instance.OnBuyParachute(Record.name.Value, Record.price.Value, Record.is_hard_price.Value != 0, IAP.IsVipUser());
        });
      }
    }

    /// <summary>
    /// The hats page goes to TryBuySelectedHat; any other page buys the pending vehicle with the
    /// same Golds or Money checks.
    /// </summary>
    public void TryBuySelected()
    {
      if (this.m_page == GarageView.EPage.HATS)
      {
        this.TryBuySelectedHat();
      }
      else
      {
        StaticData.vehicle vehicle = StaticDb.Instance.vehicle[this.m_selectVehicleId];
        if (vehicle.is_hard_price.Value == 0 && vehicle.price.Value > RcClient.Instance.Rc.Golds)
        {
          this.m_root.OnPressShowBuyGoldsDlg();
        }
        else
        {
          if (vehicle.is_hard_price.Value == 1 && vehicle.price.Value > RcClient.Instance.Rc.Money)
          {
            this.m_root.OnPressShowBuyGoldsDlg();
            return;
          }
          // A successful reply makes the bought vehicle the selected one through
          // OnPressSelectCurrVehicle, then sends a BuyTank analytics event with the vehicle name,
          // the level derived from Xp, and both balances as read when the reply is handled.
          RcClient.Instance.Rc.TryBuyVehicle(vehicle.id.Value, string.Empty, string.Empty, string.Empty, (handler, retCode) =>
          {
            TryBuyVehicle.Handler buyHandler = handler as TryBuyVehicle.Handler;
            if (!buyHandler.Response.m_bSuccess)
              return;
            this.OnPressSelectCurrVehicle();
            UnityEngine.Analytics.Analytics.CustomEvent("BuyTank", new Dictionary<string, object>()
            {
              {
                "name",
                StaticDb.Instance.vehicle[buyHandler.Response.m_iVehicleId].name.Value
              },
              {
                "user_level",
                Game.Xp2LevelId(RcClient.Instance.Rc.Xp).ToString()
              },
              {
                "money",
                RcClient.Instance.Rc.Money
              },
              {
                "golds",
                RcClient.Instance.Rc.Golds
              }
            });
          });
        }
      }
    }

    private void Start()
    {
      this.m_startCameraPos = this.m_camera.transform.localPosition;
      this.m_selectVehicleId = this.m_root.SelectedVehicle;
    }

    private void OnEnable() => this.OpenPage(GarageView.EPage.SKINS);

    /// <summary>
    /// Resets to the skins page and then snaps the camera back to its starting position, undoing
    /// any movement from the camera animation.
    /// </summary>
    private void OnDisable()
    {
      this.OpenPage(GarageView.EPage.SKINS);
      this.m_camera.transform.localPosition = this.m_startCameraPos;
    }

    /// <summary>
    /// Only records the pending id; the next Update notices the change and swaps the preview and
    /// the button state.
    /// </summary>
    public void OnPressSelectVehicle(int id)
    {
      if (!StaticDb.Instance.vehicle.ContainsKey(this.m_selectVehicleId))
        this.m_selectVehicleId = 0;
      this.m_selectVehicleId = id;
    }

    /// <summary>
    /// A negative id removes the hat from the preview and shows the select button, so "no hat" can
    /// be equipped. An id not in the database hides the button and leaves the preview as it is.
    /// Otherwise the hat is shown and the button appears only if the player owns the item.
    /// </summary>
    public void OnPressSelectHat(int id)
    {
      this.m_selectCustomItemId = id;
      if (id < 0)
      {
        this.m_root.CurrVehicleView.SetHat(-1);
        this.m_selectButton.gameObject.SetActive(true);
        return;
      }
      if (!StaticDb.Instance.custom_item.ContainsKey(id))
      {
        this.m_selectButton.gameObject.SetActive(false);
        return;
      }
      if (RcClient.Instance.Rc.IsHaveCustomItem(id))
        this.m_selectButton.gameObject.SetActive(true);
      else
        this.m_selectButton.gameObject.SetActive(false);
      this.m_root.CurrVehicleView.SetHat(id);
    }

    private void Update()
    {
      if (this.m_page == GarageView.EPage.HATS)
      {
        // An already equipped hat needs no select button. For an unowned hat the button is left as
        // OnPressSelectHat set it.
        if (LocalStorage.Instance.m_hatId == this.m_selectCustomItemId)
        {
          this.m_selectButton.gameObject.SetActive(false);
          return;
        }
        if (!RcClient.Instance.Rc.IsHaveCustomItem(this.m_selectCustomItemId))
          return;
        this.m_selectButton.gameObject.SetActive(true);
      }
      else
      {
        // Runs only when the pending vehicle changed since the last handled frame.
        if (this.m_selectVehicleId != this.m_oldSelectId)
        {
          // An unknown id is replaced by the first key the vehicle dictionary enumerates.
          if (!StaticDb.Instance.vehicle.ContainsKey(this.m_selectVehicleId))
          {
            foreach (KeyValuePair<long, StaticData.vehicle> keyValuePair in StaticDb.Instance.vehicle)
            {
              this.m_selectVehicleId = (int) keyValuePair.Key;
              break;
            }
          }
          else
            this.m_root.ChangePreviewTank(this.m_selectVehicleId);
          this.m_oldSelectId = this.m_selectVehicleId;
          if (RcClient.Instance.Rc.IsHaveVehicleItem(this.m_selectVehicleId))
            this.m_selectButton.gameObject.SetActive(true);
          else
            this.m_selectButton.gameObject.SetActive(false);
        }
        // The vehicle that is already selected never shows the select button; this check overrides
        // the ownership result on every frame.
        if (this.m_root.SelectedVehicle != this.m_selectVehicleId)
          return;
        this.m_selectButton.gameObject.SetActive(false);
      }
    }

    public enum EPage
    {
      SKINS,
      HATS,
    }
  }
}
