/*
 * Sizes a crosshair each frame from the active weapon's current scatter, smoothed with a lerp so
 * it grows and shrinks gradually.
 */
using UnityEngine;
using Core;
using LevelObjects;

namespace UI.Battle
{
    public class Reticle : MonoBehaviour
    {
        public RectTransform m_reticle;
        public float m_minScaterSize = 25.0f;
        public float m_maxScaterSize = 100.0f;

        float m_currScater = 0;

        void Update()
        {
            if (Core.Game.Instance.Rules.LocalPlayer != null)
            {
                Core.Weapon.WeaponController weapon = Core.Game.Instance.Rules.LocalPlayer.ActiveWeapon;

                float maxScater = weapon.GetCurrScatter();
                // Moves 10*deltaTime of the way toward the target scatter each frame.
                m_currScater = Mathf.Lerp(m_currScater, maxScater, Time.deltaTime * 10.0f);
            }
            // Scatter 0..10 maps to min..max size, e.g. scatter 5 with the defaults gives 62.5;
            // Lerp clamps anything above 10.
            float scale = Mathf.Lerp(m_minScaterSize, m_maxScaterSize, m_currScater / 10.0f);
            m_reticle.sizeDelta = new Vector2(scale, scale);

            m_reticle.localPosition = Vector3.zero;
        }
    }
}
