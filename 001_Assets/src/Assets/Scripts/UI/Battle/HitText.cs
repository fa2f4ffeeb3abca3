/*
 * Floating damage number pinned to a world point. Every frame it is re-projected through the local
 * player's camera, so the number follows the point as the view moves. A random screen offset
 * spreads out overlapping hits.
 */
using UnityEngine;
using Utils.UiAnim;

namespace UI.Battle
{
    public class HitText : MonoBehaviour
    {
        public TextEffectsPlayer m_damage;

        private Vector3 m_pos;
        private Vector3 m_shiftPos;
        public float m_randomShiftPos = 0.05f;

        public void SetText(Vector3 pos, string text)
        {
            m_pos = pos;
            m_damage.ChangeText(text);

            // The field is treated as a fraction of screen width and converted to pixels. For
            // example, 0.05 on a 1920-wide screen gives an offset of up to ±96 pixels per axis.
            m_randomShiftPos = Screen.width * m_randomShiftPos;
            m_shiftPos = m_randomShiftPos * new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f));

            var posOnScreen = Core.Game.Instance.Rules.LocalPlayer.Camera3d.Camera.WorldToScreenPoint(m_pos);
            transform.position = posOnScreen + m_shiftPos;
        }

        private void Update()
        {
            var posOnScreen = Core.Game.Instance.Rules.LocalPlayer.Camera3d.Camera.WorldToScreenPoint(m_pos);
            transform.position = posOnScreen + m_shiftPos;
        }
    }
}
