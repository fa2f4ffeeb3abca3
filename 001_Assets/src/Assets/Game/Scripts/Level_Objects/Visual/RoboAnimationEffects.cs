/*
 * Spawns a landing effect at the left or right leg that removes itself after one second, but only
 * while the tank body is visible to a camera.
 */
using UnityEngine;

namespace LevelObjects.Visual
{
    public class RoboAnimationEffects : MonoBehaviour
    {
        public Transform m_legLandingEffectPref;
        public Transform m_Leg_R;
        public Transform m_Leg_L;
        Renderer m_renderer;
        /// <summary>
        /// Expects a TankView on the parent object and uses its body renderer for the visibility
        /// check.
        /// </summary>
        public void Start()
        {
            TankView view = transform.parent.GetComponent<TankView>();
            m_renderer = view.m_body.GetComponent<Renderer>();
        }

        public void Walk_OnLegLandingL()
        {
            if (m_renderer.isVisible)
            {
                Transform tr = Instantiate(m_legLandingEffectPref, m_Leg_L.position, Quaternion.identity);
                Destroy(tr.gameObject, 1);
            }
        }

        public void Walk_OnLegLandingR()
        {
            if (m_renderer.isVisible)
            {
                Transform tr = Instantiate(m_legLandingEffectPref, m_Leg_R.position, Quaternion.identity);
                Destroy(tr.gameObject, 1);
            }
        }
    }
}
