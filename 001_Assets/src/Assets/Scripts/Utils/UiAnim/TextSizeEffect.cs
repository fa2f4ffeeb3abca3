/*
 * An effect asset that animates a Text's fontSize from m_startSize to m_endSize over m_effectTime
 * seconds, in a coroutine started on the Text. Play restarts the run and keeps its handle in
 * m_corutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace Utils.UiAnim
{
    [CreateAssetMenu(menuName = "Text Effects/Size anim")]
    public class TextSizeEffect : TextChangeEffect
    {
        public int m_startSize;
        public int m_endSize;
        public float m_effectTime;
        Coroutine m_corutine;
        public override void Play(Text source)
        {
            if (!source.gameObject.activeInHierarchy) return;
            if (m_corutine != null) source.StopCoroutine(m_corutine);
            m_corutine = source.StartCoroutine(EffectAnim(source));
        }
        public IEnumerator EffectAnim(Text source)
        {
            source.fontSize = m_startSize;
            var endTime = Time.time + m_effectTime;
            var startTime = Time.time;
            yield return null;
            while (true)
            {
                // Same timing as the colour effect: progress goes from 0 toward 1, and past 1 the
                // end size is set exactly.
                var effectProgress = 1.0f - (endTime - Time.time) / (endTime - startTime);
                if (effectProgress < 0 || effectProgress > 1)
                {
                    source.fontSize = m_endSize;
                    break;
                }
                // The cast truncates: going from 10 to 20 at progress 0.25 gives 12.5, which
                // becomes 12.
                source.fontSize = (int)Mathf.Lerp(m_startSize, m_endSize, effectProgress);
                yield return null;
            }
        }
    }
}
