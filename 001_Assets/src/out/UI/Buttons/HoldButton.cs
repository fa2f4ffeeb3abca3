/*
 * Button that raises m_onHold on enable, click, press and release. When m_tickSend is set, it also
 * raises the event every frame while the pointer is held down. m_onHoldActive marks the held state
 * between OnPointerDown and OnPointerUp.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UI.Buttons
{
    public class HoldButton : UnityEngine.UI.Button
    {
        public UnityEvent m_onHold;

        public bool m_tickSend = false;

        private bool m_onHoldActive = false;

        protected override void OnEnable()
        {
            // Reset on enable so that a press interrupted by disabling does not keep ticking
            // afterwards.
            m_onHoldActive = false;
            m_onHold.Invoke();
            base.OnEnable();
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            m_onHold.Invoke();
            base.OnPointerClick(eventData);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            m_onHoldActive = true;
            base.OnPointerDown(eventData);
            m_onHold.Invoke();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            m_onHoldActive = false;
            base.OnPointerUp(eventData);
            m_onHold.Invoke();
        }

        void Update()
        {
            if(m_tickSend)
                if (m_onHoldActive)
                {
                    m_onHold.Invoke();
                }

        }
    }
}
