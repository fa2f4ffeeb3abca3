/*
 * Orbits the camera by dragging: horizontal drag yaws m_cameraPivont and, unless m_horizontaleOnly
 * is set, vertical drag pitches m_cameraPivontV. Rotations are measured from the pose captured at
 * press time rather than added up frame by frame. When nothing is pressed and m_animate is set,
 * the pivot slowly spins once 2 seconds have passed since the last drag.
 */
using Core;
using UnityEngine;

namespace UI
{
    public class CameraController : MonoBehaviour
    {
        public bool m_animate = true;

        public Transform m_cameraPivont;
        public Transform m_cameraPivontV;
        public bool m_invert;
        public bool m_horizontaleOnly;

        bool m_bPress;
        Vector3 m_vStartPressPos;

        Quaternion m_qStartRotation;
        Quaternion m_qStartRotationH;

        Vector2 m_startMousePos;

        float m_fChangeViewTime;

        // Start is called before the first frame update
        void Start()
        {

        }

        public void OnPointerDown()
        {
            // Only the first press captures the anchor, so repeated down events during one drag do
            // not reset it.
            if (!m_bPress)
            {
                m_startMousePos = Input.mousePosition;
                m_vStartPressPos = Camera.main.ScreenToViewportPoint(m_startMousePos);
                m_qStartRotation = m_cameraPivont.rotation;
                if (!m_horizontaleOnly)
                {
                    m_qStartRotationH = m_cameraPivontV.localRotation;
                }
            }
            m_bPress = true;
        }

        public void OnPointerUp()
        {
            m_bPress = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (m_bPress)
            {
                Vector2 vCurrPos = Input.mousePosition;
                var vCurrMouse = Camera.main.ScreenToViewportPoint(vCurrPos);

                // Viewport units span 0 to 1, so dragging across half the screen width gives 0.5 *
                // 300 = 150 degrees of yaw.
                float fdx = (vCurrMouse.x - m_vStartPressPos.x) * 300f;
                float fdy = (m_vStartPressPos.y - vCurrMouse.y) * 300f;
                if (m_invert)
                {
                    fdx = (m_vStartPressPos.x - vCurrMouse.x) * 300f;
                    fdy = (vCurrMouse.y - m_vStartPressPos.y) * 300f;
                }

                m_cameraPivont.rotation = m_qStartRotation * Quaternion.Euler(0, fdx, 0);
                if (!m_horizontaleOnly)
                {
                    // Pitch is the start pitch plus the drag, clamped to 25..85 degrees; for
                    // example, a start of 40 with fdy 60 gives 85.
                    m_cameraPivontV.localRotation = Quaternion.Euler(Mathf.Clamp(m_qStartRotationH.eulerAngles.x + fdy, 25, 85), 0, 0);
                }

                m_fChangeViewTime = Time.time;
            }
            else
            {
                if (m_animate)
                    if (Time.time - m_fChangeViewTime > 2f)
                    {
                        // Spins at 3 degrees per second in the negative yaw direction.
                        m_cameraPivont.rotation = m_cameraPivont.rotation * Quaternion.Euler(0, -Time.deltaTime * 3.0f, 0);
                    }
            }
        }
    }
}
