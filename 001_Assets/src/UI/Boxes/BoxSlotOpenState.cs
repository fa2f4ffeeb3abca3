/*
 * Shows the slot whose box is currently opening: icon, finish-now price and remaining time,
 * refreshed every 0.5 s by a coroutine started on enable. When the countdown reaches zero, it
 * hides the info dialog, calls TryBuyOpenBox with false for this slot and stops.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MMO.DbProxy;

namespace UI
{
    public class BoxSlotOpenState : MonoBehaviour
    {
        public Image m_icon;
        public Text m_price;
        public Text m_time;
        public BoxInfoDlg m_chestInfoDlg;

        public int SlotIndex { get; set; }
        public void OpenBoxInfoDlg()
        {
            m_chestInfoDlg.gameObject.SetActive(true);
            m_chestInfoDlg.FillDialog(SlotIndex);
        }

        void OnEnable()
        {
            int id = Reseption.RcClient.Instance.Rc.BoxSlots.GetBoxBySlot(SlotIndex);
            if (id > 0)
            {
                m_icon.sprite = LevelObjects.Factory.Instance.m_boxes[id].sprite;
                m_price.text = StaticDb.Instance.box[id].open_cost.Value.ToString();
                m_time.text = Core.Game.Time2StrShort(Reseption.RcClient.Instance.Rc.BoxSlots.Sec2Open);
                StartCoroutine(TimerUpdate());
            }
        }

        IEnumerator TimerUpdate()
        {
            // Skips a frame, since OnEnable already wrote the first time.
            yield return null;

            while (true)
            {
                int time = Reseption.RcClient.Instance.Rc.BoxSlots.Sec2Open;
                // Sec2Open takes no slot argument; at zero or below, the countdown ends.
                if (time > 0)
                    m_time.text = Core.Game.Time2StrShort(time);
                else
                {
                    m_chestInfoDlg.gameObject.SetActive(false);
                    Reseption.RcClient.Instance.Rc.BoxSlots.TryBuyOpenBox(SlotIndex, false);
                    yield break;
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
