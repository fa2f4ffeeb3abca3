/*
 * Owns the four box slots. On enable, it hides them, asks BoxSlots to load and subscribes to its
 * update event, then shows the slots once loading finishes. Every data update hides and reshows
 * all four, which re-runs each BoxSlot.OnEnable so every slot picks its state again.
 */
using UnityEngine;

namespace UI
{
    public class BoxSlotsPanel : MonoBehaviour
    {
        public BoxSlot m_slot1;
        public BoxSlot m_slot2;
        public BoxSlot m_slot3;
        public BoxSlot m_slot4;

        void OnEnable()
        {
            m_slot1.gameObject.SetActive(false);
            m_slot2.gameObject.SetActive(false);
            m_slot3.gameObject.SetActive(false);
            m_slot4.gameObject.SetActive(false);
            Reseption.RcClient.Instance.Rc.BoxSlots.LoadAsynch(OnFinishLoad);
            Reseption.RcClient.Instance.Rc.BoxSlots.onUpdateData += OnUpdateBoxData;
        }

        void OnDisable()
        {
            // Unsubscribing here pairs with the subscription in OnEnable, so repeated enables do
            // not stack handlers.
            Reseption.RcClient.Instance.Rc.BoxSlots.onUpdateData -= OnUpdateBoxData;
        }

        void OnUpdateBoxData()
        {
            m_slot1.gameObject.SetActive(false);
            m_slot2.gameObject.SetActive(false);
            m_slot3.gameObject.SetActive(false);
            m_slot4.gameObject.SetActive(false);
            m_slot1.gameObject.SetActive(true);
            m_slot2.gameObject.SetActive(true);
            m_slot3.gameObject.SetActive(true);
            m_slot4.gameObject.SetActive(true);
        }

        void OnFinishLoad()
        {
            m_slot1.gameObject.SetActive(true);
            m_slot2.gameObject.SetActive(true);
            m_slot3.gameObject.SetActive(true);
            m_slot4.gameObject.SetActive(true);
        }
    }
}
