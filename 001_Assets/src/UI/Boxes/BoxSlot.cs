/*
 * Shows one box slot in exactly one of four states: empty, filled, opening or ready, chosen from
 * BoxSlots on each enable. It first hides every state view and passes its slot index to the three
 * state components. Their own OnEnable handlers, which run when the chosen view is activated, then
 * read the right slot. A slot whose box is being opened shows the opening state; otherwise
 * IsBoxReady picks ready or filled.
 */
using UnityEngine;
using MMO.DbProxy;

namespace UI
{
    public class BoxSlot : MonoBehaviour
    {
        public int m_slotIndex;
        public Transform m_stateEmpty;
        public BoxSlotFilledState m_stateFilled;
        public BoxSlotOpenState m_stateOpening;
        public BoxSlotReadyState m_stateReady;

        void OnEnable()
        {
            m_stateEmpty.gameObject.SetActive(false);
            m_stateFilled.gameObject.SetActive(false);
            m_stateOpening.gameObject.SetActive(false);
            m_stateReady.gameObject.SetActive(false);

            int boxId = Reseption.RcClient.Instance.Rc.BoxSlots.GetBoxBySlot(m_slotIndex);
            m_stateFilled.SlotIndex = m_slotIndex;
            m_stateOpening.SlotIndex = m_slotIndex;
            m_stateReady.SlotIndex = m_slotIndex;

            if (boxId < 0)
                m_stateEmpty.gameObject.SetActive(true);
            else if (Reseption.RcClient.Instance.Rc.BoxSlots.OpeningSlotIndex != m_slotIndex)
            {
                if (Reseption.RcClient.Instance.Rc.BoxSlots.IsBoxReady(m_slotIndex))
                    m_stateReady.gameObject.SetActive(true);
                else
                    m_stateFilled.gameObject.SetActive(true);
            }
            else
                m_stateOpening.gameObject.SetActive(true);
        }
    }
}
