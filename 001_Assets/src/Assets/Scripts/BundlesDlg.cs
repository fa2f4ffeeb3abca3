/*
 * Detail dialog for one bundle. Init finds the bundle in StaticDb, shows its name and a countdown,
 * and clones itempattern once for each content entry: diamonds, gold, up to three custom items,
 * weapons and vehicles. OnEnable fills in the store price from IAP, either now or once IAP
 * initialisation succeeds. OnBuy_Click locks the button, subscribes OnCompeteBuy and asks IAP to
 * buy. After a successful bundle purchase, the handler equips the first hat, first parachute and
 * first vehicle from the bundle in LocalStorage, saves, and refreshes the preview on
 * SelectCharacterScreen. The dialog closes in every case.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class BundleDlg : MonoBehaviour
{
    /// <summary>
    /// Template row; Start hides it and each clone is activated separately.
    /// </summary>
    public bundledlg_item itempattern;
    public Transform content;
    public Sprite hardMoney;
    public Sprite softMoney;
    public Text name;
    public Text timer;
    public Text price;
    private int m_bundleID;
    private System.DateTime m_end;
    private StaticData.bundles m_bundleData;
    /// <summary>
    /// Clones made by the last Init, kept so the next Init can destroy them.
    /// </summary>
    private List<GameObject> m_gos = new List<GameObject>();
    private SelectCharacterScreen m_root;

    /// <summary>
    /// Set while a purchase is pending so repeated clicks send no second request; OnCompeteBuy
    /// clears it.
    /// </summary>
    private bool m_lockBuyBtn = false;

    private void Start()
    {
        itempattern.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // The character screen is looked up once and then reused for preview refreshes after a
        // purchase.
        if (m_root == null)
        {
            m_root = UnityEngine.Object.FindObjectOfType<SelectCharacterScreen>();
        }
        // The price is read from IAP using the store_id of whatever m_bundleData holds at that
        // moment. If IAP is not ready, a handler fills the price on successful init.
        if (Utils.IAP.Instance.Inited)
        {
            price.text = Utils.IAP.Instance.GetPrice(m_bundleData.store_id.Value);
        }
        else
        {
            Utils.IAP.Instance.onInitComplite += (sucess) =>
            {
                    if (sucess)
                {
                    price.text = Utils.IAP.Instance.GetPrice(m_bundleData.store_id.Value);
                }
            };
        }
    }

    public void Init(int bundleID, DateTime endtime)
    {
        m_bundleID = bundleID;
        // Old clones are removed first so rows from a previous bundle do not stay in content.
        if (m_gos.Count > 0)
        {
            foreach (var it in m_gos)
            {
                Destroy(it);
            }
            m_gos.Clear();
        }
        // For an unknown id, the old rows are already gone, but the name, timer and active state
        // are left unchanged.
        if (StaticDb.Instance.bundles.ContainsKey(bundleID))
        {
            m_bundleData = StaticDb.Instance.bundles[m_bundleID];
            name.text = m_bundleData.name.Value;
            m_end = endtime;
            {
                // TotalHours is cast to int, so days fold into hours. Example: 1 day 2 h 5 min 9 s
                // shows as "26h 05m 09s".
                TimeSpan t = m_end.Subtract(System.DateTime.Now);
                timer.text = ((int)t.TotalHours).ToString("D2") + "h " + t.Minutes.ToString("D2") + "m " + t.Seconds.ToString("D2") + "s";
            }
            bundledlg_item newitem;
            // Currency rows hide the price icon and strike price, and show the amount itself in
            // textPrice.
            if (m_bundleData.hard_money.Value > 0)
            {
                newitem = Instantiate(itempattern, content);
                newitem.name.text = "Diamonds";
                newitem.IconPrice.SetActive(false);
                newitem.textPrice.text = m_bundleData.hard_money.Value.ToString();
                newitem.image.sprite = hardMoney;
                newitem.rawimage.gameObject.SetActive(false);
                newitem.strikePrice.SetActive(false);
                newitem.gameObject.SetActive(true);
                m_gos.Add(newitem.gameObject);
            }
            if (m_bundleData.soft_money.Value > 0)
            {
                newitem = Instantiate(itempattern, content);
                newitem.name.text = "Gold";
                newitem.IconPrice.SetActive(false);
                newitem.textPrice.text = m_bundleData.soft_money.Value.ToString();
                newitem.image.sprite = softMoney;
                newitem.rawimage.gameObject.SetActive(false);
                newitem.strikePrice.SetActive(false);
                newitem.gameObject.SetActive(true);
                m_gos.Add(newitem.gameObject);
            }
            // Fixed slots; each helper skips ids of 0 or less and logs ids missing from StaticDb.
            InstantiateCustomItem(m_bundleData.customitem_id1.Value);
            InstantiateCustomItem(m_bundleData.customitem_id2.Value);
            InstantiateCustomItem(m_bundleData.customitem_id3.Value);
            InstantiateWeaponItem(m_bundleData.weapon_id1.Value);
            InstantiateWeaponItem(m_bundleData.weapon_id2.Value);
            InstantiateWeaponItem(m_bundleData.weapon_id3.Value);
            InstantiateVehicleItem(m_bundleData.vehicle_id1.Value);
            InstantiateVehicleItem(m_bundleData.vehicle_id2.Value);
            InstantiateVehicleItem(m_bundleData.vehicle_id3.Value);

            gameObject.SetActive(true);
            // SecUpdate refreshes the countdown every second, starting 0.1 s after Init.
            InvokeRepeating("SecUpdate", 0.1f, 1f);
        }
    }

    void InstantiateCustomItem(int customItemID)
    {
        if (customItemID > 0)
        {
            if (StaticDb.Instance.custom_item.ContainsKey(customItemID))
            {
                var newitem = Instantiate(itempattern, content);
                newitem.name.text = StaticDb.Instance.custom_item[customItemID].name.Value;
                // is_hard_price greater than 0 picks the hard-currency icon; otherwise the
                // soft-currency icon is shown.
                newitem.imgHardPrice.SetActive(StaticDb.Instance.custom_item[customItemID].is_hard_price.Value > 0);
                newitem.imgSoftPrice.SetActive(StaticDb.Instance.custom_item[customItemID].is_hard_price.Value <= 0);
                newitem.textPrice.text = StaticDb.Instance.custom_item[customItemID].price.Value.ToString();
                newitem.image.sprite = LevelObjects.Factory.Instance.GetCustomItemSprite(customItemID);
                // If the factory has no sprite for the item, the image is hidden instead of
                // showing an empty sprite.
                if (newitem.image.sprite == null)
                {
                    newitem.image.gameObject.SetActive(false);
                }
                // A type of 0 or less shows a texture from GetParashuteSprite. OnCompeteBuy uses
                // the same test to tell parachutes from hats.
                if (StaticDb.Instance.custom_item[customItemID].type.Value <= 0)
                {
                    newitem.rawimage.texture = LevelObjects.Factory.Instance.GetParashuteSprite(customItemID);
                    newitem.rawimage.gameObject.SetActive(true);
                }
                else
                {
                    newitem.rawimage.gameObject.SetActive(false);
                }
                newitem.gameObject.SetActive(true);
                m_gos.Add(newitem.gameObject);
            }
            else
            {
                Debug.Log("Custom Item [" + customItemID + "] not found!");
            }
        }
    }

    void InstantiateWeaponItem(int weaponItemID)
    {
        if (weaponItemID > 0)
        {
            if (StaticDb.Instance.weapon.ContainsKey(weaponItemID))
            {
                var newitem = Instantiate(itempattern, content);
                // Weapon rows, like vehicle rows, leave the name empty and show only the picture
                // and price.
                newitem.name.text = string.Empty;
                newitem.imgHardPrice.SetActive( StaticDb.Instance.weapon[weaponItemID].is_hard_price.Value > 0);
                newitem.imgSoftPrice.SetActive( StaticDb.Instance.weapon[weaponItemID].is_hard_price.Value <= 0);
                newitem.textPrice.text = StaticDb.Instance.weapon[weaponItemID].price.Value.ToString();
                newitem.image.sprite = LevelObjects.Factory.Instance.GetWeaponSprite(weaponItemID);
                newitem.rawimage.gameObject.SetActive(false);
                newitem.gameObject.SetActive(true);
                m_gos.Add(newitem.gameObject);
            }
            else
            {
                Debug.Log("Weapon Item [" + weaponItemID + "] not found!");
            }
        }
    }

    void InstantiateVehicleItem(int vehicleItemID)
    {
        if (vehicleItemID > 0)
        {
            if (StaticDb.Instance.vehicle.ContainsKey(vehicleItemID))
            {
                var newitem = Instantiate(itempattern, content);
                newitem.name.text = string.Empty;
                newitem.imgHardPrice.SetActive( StaticDb.Instance.vehicle[vehicleItemID].is_hard_price.Value > 0);
                newitem.imgSoftPrice.SetActive( StaticDb.Instance.vehicle[vehicleItemID].is_hard_price.Value <= 0);
                newitem.textPrice.text = StaticDb.Instance.vehicle[vehicleItemID].price.Value.ToString();
                newitem.image.sprite = LevelObjects.Factory.Instance.GetVehicleSprite(vehicleItemID);
                newitem.rawimage.gameObject.SetActive(false);
                newitem.gameObject.SetActive(true);
                m_gos.Add(newitem.gameObject);
            }
            else
            {
                Debug.Log("Vehicle Item [" + vehicleItemID + "] not found!");
            }
        }
    }

    public void BtnClose_Click()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the same format as Init, recomputed from m_end on each call.
    /// </summary>
    void SecUpdate()
    {
        TimeSpan t = m_end.Subtract(System.DateTime.Now);
        timer.text = ((int)t.TotalHours).ToString("D2") + "h " + t.Minutes.ToString("D2") + "m " + t.Seconds.ToString("D2") + "s";
    }

    public void OnBuy_Click()
    {
        if (m_lockBuyBtn)
            return;

        m_lockBuyBtn = true;

        // The handler is subscribed before TryBuy so that a completion is not missed.
        Utils.IAP.Instance.onOperationComplete += this.OnCompeteBuy;
        Utils.IAP.Instance.TryBuy(m_bundleData.store_id.Value);
    }

    void OnCompeteBuy(MMO.Common.IOperationHandler handler)
    {
        // Unlock and unsubscribe happen for any completion, including failures and other handler
        // types.
        m_lockBuyBtn = false;
        Utils.IAP.Instance.onOperationComplete -= this.OnCompeteBuy;
        // Only a successful Cl2Rc_TryBuyBundle result applies. The bundle is taken from the
        // response id, not from m_bundleID.
        var h = handler as MMO.Client.Unity.Operations.Cl2Rc_TryBuyBundle.Handler;
        if (h != null && h.Response.m_bSuccess)
        {
            var boundle = StaticDb.Instance.bundles[h.Response.m_bundleID];
            // These flags let the first matching slot win. Example: slot 1 hat 12, slot 2 hat 15,
            // slot 3 parachute 20 gives hat 12 and parachute 20.
            bool bSetHat = false;
            bool bSetCloak = false;
            if (boundle.customitem_id1.Value > 0)
            {
                if (StaticDb.Instance.custom_item[boundle.customitem_id1.Value].type.Value > 0)
                {
                    Core.LocalStorage.Instance.m_hatId = boundle.customitem_id1.Value;
                    bSetHat = true;
                }
                else
                {
                    Core.LocalStorage.Instance.m_parachuteId = boundle.customitem_id1.Value;
                    bSetCloak = true;
                }
            }
            if (boundle.customitem_id2.Value > 0)
            {
                if (StaticDb.Instance.custom_item[boundle.customitem_id2.Value].type.Value > 0)
                {
                    if (!bSetHat)
                    {
                        Core.LocalStorage.Instance.m_hatId = boundle.customitem_id2.Value;
                        bSetHat = true;
                    }
                }
                else
                {
                    if (!bSetCloak)
                    {
                        Core.LocalStorage.Instance.m_parachuteId = boundle.customitem_id2.Value;
                        bSetCloak = true;
                    }
                }
            }
            if (boundle.customitem_id3.Value > 0)
            {
                if (StaticDb.Instance.custom_item[boundle.customitem_id3.Value].type.Value > 0)
                {
                    if (!bSetHat)
                    {
                        Core.LocalStorage.Instance.m_hatId = boundle.customitem_id3.Value;
                        bSetHat = true;
                    }
                }
                else
                {
                    if (!bSetCloak)
                    {
                        Core.LocalStorage.Instance.m_parachuteId = boundle.customitem_id3.Value;
                        bSetCloak = true;
                    }
                }
            }


            // The first vehicle slot with a positive id becomes the selected vehicle.
            if (boundle.vehicle_id1.Value > 0)
            {
                Core.LocalStorage.Instance.m_selectedMech = boundle.vehicle_id1.Value;
            }
            else if (boundle.vehicle_id2.Value > 0)
            {
                Core.LocalStorage.Instance.m_selectedMech = boundle.vehicle_id2.Value;
            }
            else if (boundle.vehicle_id3.Value > 0)
            {
                Core.LocalStorage.Instance.m_selectedMech = boundle.vehicle_id3.Value;
            }
            // Saved once, after all equipment choices are written.
            Core.LocalStorage.Instance.Save();


            // Redraws the preview so the newly equipped items are visible.
            m_root.ChangePreviewTank(m_root.SelectedVehicle);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The same price refresh as the OnEnable lambda, written as a named handler.
    /// </summary>
    void OnIapInitComplete(bool sucess)
    {
        if (sucess)
        {
            price.text = Utils.IAP.Instance.GetPrice(m_bundleData.store_id.Value);
        }
    }
}
