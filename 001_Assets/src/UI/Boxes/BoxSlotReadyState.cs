/*
 * Shows a box that is ready to open and, on press, sends a release-box request for this slot with
 * -1 as the last argument.
 */
using UnityEngine;
using UnityEngine.UI;
using MMO.DbProxy;
using MMO.Client.Unity.Operations;

namespace UI
{
    public class BoxSlotReadyState : MonoBehaviour
    {
        public Image m_icon;

        public int SlotIndex { get; set; }

        public void OnPressOpenBox()
        {
            Cl2Rc_TryReleaseBox.SendRequest(Reseption.RcClient.Instance.Rc, SlotIndex, -1);
        }

        void OnEnable()
        {
            int id = Reseption.RcClient.Instance.Rc.BoxSlots.GetBoxBySlot(SlotIndex);
            if (id > 0)
            {
                m_icon.sprite = LevelObjects.Factory.Instance.m_boxes[id].sprite;
            }
        }
    }
}
