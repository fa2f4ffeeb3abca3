using UnityEngine;

namespace LevelObjects
{
    // The battle's camera: it follows the local robot from behind, or from its head in first person;
    // the sniper mode narrows its view
    public class Camera3d : MonoBehaviour
    {
        public Camera m_camera;
        public Vector3 m_thirdPersonOffset = new Vector3(0f, 3f, -6f);
        public Vector3 m_firstPersonOffset = new Vector3(0f, 1.8f, 0f);
        public float m_sniperFieldOfView = 20f;

        private float m_fieldOfView;

        public Camera Camera { get { return m_camera; } }

        public bool FirstPersonMode { get; set; }

        public Transform Target { get; set; }

        private void Awake()
        {
            m_fieldOfView = m_camera.fieldOfView;
        }

        public void SetSniperMode(bool enable)
        {
            m_camera.fieldOfView = enable ? m_sniperFieldOfView : m_fieldOfView;
        }

        private void LateUpdate()
        {
            if (Target == null)
                return;
            transform.rotation = Target.rotation;
            transform.position = Target.position + Target.rotation * (FirstPersonMode ? m_firstPersonOffset : m_thirdPersonOffset);
        }
    }
}
