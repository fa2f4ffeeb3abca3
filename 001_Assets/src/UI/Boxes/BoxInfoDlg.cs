/*
 * Fills a box details dialog from static box data and box-drop info: icon, opening time in hours,
 * gold range, item counts, and rare and epic counts. FillDialog takes either a slot index,
 * resolved through BoxSlots.GetBoxBySlot, or an explicit box id with slot -1. It then picks the
 * action panel: normal open, or open for money when another slot is already opening or an explicit
 * box id above zero is given. For the slot that is currently opening, it starts a coroutine that
 * refreshes the remaining time. OpenChest and OpenChestByMoney send the request for the stored
 * slot and hide the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace UI
{
    public class BoxInfoDlg : MonoBehaviour
    {
        public Image m_icon;
        public Text m_name;
        public Text m_gold;
        public Text m_skin;
        public Text m_hat;
        public Text m_consumable;
        public Text m_rareCount;
        public Text m_epicCount;
        public Text m_openTime;
        public Transform m_gradesInfo;
        public Transform m_rareInfo;
        public Transform m_epicInfo;
        public Text m_endPrice;

        /// <summary>
        /// Invoked with the current box id by OnPressCustomAction; skipped when unset.
        /// </summary>
        public System.Action<int> m_customAction;

        public Transform m_stateOpen;
        public Transform m_stateOpenByMoney;
        public Text m_openByMoney;

        int m_boxId;
        /// <summary>
        /// Slot used by the open actions; -1 when the dialog was filled from an explicit box id.
        /// </summary>
        int m_slotIndex = -1;

        /// <summary>
        /// filling from slot data
        /// </summary>
        public void FillDialog(int slotIndex, int innerBoxId = -1)
        {
            m_slotIndex = slotIndex;
            int boxId = innerBoxId;
            if (slotIndex >= 0)
                boxId = Reseption.RcClient.Instance.Rc.BoxSlots.GetBoxBySlot(slotIndex);
            // An empty slot, or no id given, leaves the dialog as it was.
            if (boxId < 0)
                return;
            m_boxId = boxId;

            var boxInfo = StaticDb.Instance.box[boxId];
            var info = MMO.DbProxy.StaticData.Boxes.BoxesInfo.GetByBoxId(boxId);

            m_icon.sprite = LevelObjects.Factory.Instance.m_boxes[boxId].sprite;
            // open_time is divided by 3600 to show hours, e.g. 10800 shows "3h".
            m_openTime.text = (boxInfo.open_time.Value / 3600).ToString() + "h";
            m_name.text = boxInfo.name.Value;
            m_gold.text = info.m_goldMin.ToString() + "-" + info.m_goldMax.ToString();
            // Skin and hat counts sum the common, rare and legendary counts, e.g. 2+1+0 shows
            // "x3".
            m_skin.text = "x" + (info.m_vehicles.m_commonCount + info.m_vehicles.m_legendaryCount + info.m_vehicles.m_rareCount).ToString();
            m_hat.text = "x" + (info.m_customItems.m_commonCount + info.m_customItems.m_legendaryCount + info.m_customItems.m_rareCount).ToString();
            m_consumable.text = info.m_weaponsMin.ToString() + "-" + info.m_weaponsMax.ToString();

            int rareCount = info.m_vehicles.m_rareCount + info.m_customItems.m_rareCount;
            int epicCount = info.m_vehicles.m_legendaryCount + info.m_customItems.m_legendaryCount;

            // The grade block shows when either count is non-zero; each row shows only when its
            // own count is positive.
            m_gradesInfo.gameObject.SetActive(rareCount != 0 || epicCount != 0);

            m_rareInfo.gameObject.SetActive((rareCount >0 ));
            m_epicInfo.gameObject.SetActive((epicCount >0));
            m_rareCount.text = "x" + rareCount.ToString();
            m_epicCount.text = "x" + epicCount.ToString();

            // Starts from the plain open panel; the cases below may override it.
            if (m_stateOpen != null)
                m_stateOpen.gameObject.SetActive(true);
            if (m_stateOpenByMoney != null)
                m_stateOpenByMoney.gameObject.SetActive(false);

            // For the slot being opened, show the remaining time and the finish-now price, and
            // keep the time ticking.
            if (innerBoxId < 0 && Reseption.RcClient.Instance.Rc.BoxSlots.OpeningSlotIndex == slotIndex)
            {
                m_openTime.text = Core.Game.Time2StrShort(Reseption.RcClient.Instance.Rc.BoxSlots.Sec2Open);
                m_endPrice.text = StaticDb.Instance.box[boxId].open_cost.Value.ToString();
                StartCoroutine(TimerUpdate());
            }

            // Another slot is already opening, so this one can only be opened for money.
            if (innerBoxId < 0 && Reseption.RcClient.Instance.Rc.BoxSlots.OpeningSlotIndex != slotIndex && Reseption.RcClient.Instance.Rc.BoxSlots.OpeningSlotIndex >= 0)
            {
                m_stateOpen.gameObject.SetActive(false);
                m_stateOpenByMoney.gameObject.SetActive(true);
                m_openByMoney.text = StaticDb.Instance.box[boxId].open_cost.Value.ToString();
            }

            // Explicit box ids above zero also show the money panel.
            if (innerBoxId > 0)
            {
                m_stateOpen.gameObject.SetActive(false);
                m_stateOpenByMoney.gameObject.SetActive(true);
                m_openByMoney.text = StaticDb.Instance.box[boxId].open_cost.Value.ToString();
            }
        }

        IEnumerator TimerUpdate()
        {
            // Skips one frame before the first refresh, since FillDialog already wrote the initial
            // time.
            yield return null;

            while (true)
            {
                m_openTime.text = Core.Game.Time2StrShort(Reseption.RcClient.Instance.Rc.BoxSlots.Sec2Open);
                // Refreshes twice a second until the dialog is deactivated, which stops its
                // coroutines.
                yield return new WaitForSeconds(0.5f);
            }
        }

        public void OnPressCustomAction()
        {
            if (m_customAction != null)
                m_customAction(m_boxId);
        }

        public void OpenChest()
        {
            Reseption.RcClient.Instance.Rc.BoxSlots.TryStartOpenBox(m_slotIndex);
            // The dialog closes without waiting for the outcome.
            gameObject.SetActive(false);
        }

        public void OpenChestByMoney()
        {
            Reseption.RcClient.Instance.Rc.BoxSlots.TryBuyOpenBox(m_slotIndex, true);
            gameObject.SetActive(false);
        }
    }
}
