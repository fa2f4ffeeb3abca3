/*
 * Shows a filled slot that is not being opened: the box icon, the opening time in hours, and
 * either a tap-to-open hint when no slot is opening or a locked text when one is. Its button opens
 * the shared info dialog for this slot.
 */
using UnityEngine;
using UnityEngine.UI;
using MMO.DbProxy;

namespace UI
{
    public class BoxSlotFilledState : MonoBehaviour
    {
        public Image m_icon;
        public Text m_openTime;
        public Transform m_tapToOpen;
        public Transform m_lockedText;
        public BoxInfoDlg m_chestInfoDlg;

        public int SlotIndex { get; set; }

        public void OpenInfoDlg()
        {
            m_chestInfoDlg.gameObject.SetActive(true);
            m_chestInfoDlg.FillDialog(SlotIndex);
        }

        void OnEnable()
        {
            int id = Reseption.RcClient.Instance.Rc.BoxSlots.GetBoxBySlot(SlotIndex);
            // A box id of 0 or below leaves the icon and time unchanged.
            if (id > 0)
            {
                m_icon.sprite = LevelObjects.Factory.Instance.m_boxes[id].sprite;
                m_openTime.text = (StaticDb.Instance.box[id].open_time.Value / 3600).ToString() + "h";
            }

            m_tapToOpen.gameObject.SetActive((Reseption.RcClient.Instance.Rc.BoxSlots.OpeningSlotIndex < 0));
            m_lockedText.gameObject.SetActive((Reseption.RcClient.Instance.Rc.BoxSlots.OpeningSlotIndex >= 0));
        }
    }
}
