/*
 * An effect asset that fades a Text's colour from m_startColor to m_endColor over m_effectTime
 * seconds. It does this with a coroutine started on the Text itself. Play stops the previous run
 * held in m_corutine before starting a new one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace Utils.UiAnim
{
    [CreateAssetMenu(menuName = "Text Effects/Color anim")]
    public class TextColorEffect : TextChangeEffect
    {
        public Color m_startColor;
        public Color m_endColor;
        public float m_effectTime;
        Coroutine m_corutine;
        public override void Play(Text source)
        {
            // A coroutine cannot be started on an inactive object, so the effect is skipped there.
            if (!source.gameObject.activeInHierarchy) return;
            if (m_corutine != null) source.StopCoroutine(m_corutine);
            m_corutine = source.StartCoroutine(EffectAnim(source));
        }
        public IEnumerator EffectAnim(Text source)
        {
            source.color = m_startColor;
            var endTime = Time.time + m_effectTime;
            var startTime = Time.time;
            // Waits one frame so that the first interpolated colour follows the start colour.
            yield return null;
            while (true)
            {
                // With m_effectTime 2 and 0.5 s elapsed, progress is 1 - 1.5 / 2 = 0.25; once it
                // passes 1, the end colour is applied and the loop ends.
                var effectProgress = 1.0f - (endTime - Time.time) / (endTime - startTime);
                if (effectProgress < 0 || effectProgress > 1)
                {
                    source.color = m_endColor;
                    break;
                }
                source.color = Color.Lerp(m_startColor, m_endColor, effectProgress);
                yield return null;
            }
        }
    }
}
