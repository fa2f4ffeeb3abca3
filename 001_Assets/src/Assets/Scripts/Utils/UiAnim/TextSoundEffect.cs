/*
 * An effect asset that plays one random clip from m_clips through the Text's AudioSource, adding
 * that component on first use. Volume and pitch are drawn from their ranges on each call.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Utils.UiAnim
{
    [CreateAssetMenu(menuName = "Text Effects/Sound effect")]
    public class TextSoundEffect : TextChangeEffect
    {
        public AudioClip[] m_clips;
        public RangedFloat m_volume;
        [MinMaxRange(0, 2)]
        public RangedFloat m_pitch;
        public override void Play(Text source)
        {
            // An empty clip list plays nothing.
            if (m_clips.Length == 0) return;
            AudioSource audioSource = source.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = source.gameObject.AddComponent<AudioSource>();
            }
            // The integer Random.Range excludes its upper bound, so any index from 0 to Length - 1
            // can be picked.
            audioSource.clip = m_clips[Random.Range(0, m_clips.Length)];
            audioSource.volume = m_volume.GetRandom();
            audioSource.pitch = m_pitch.GetRandom();
            audioSource.Play();
        }
    }
}
