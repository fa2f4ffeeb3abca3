using UnityEngine;

namespace Core.Utils.Audio {
    // A sound asset: one of its clips, played on the given source
    [CreateAssetMenu(menuName = "Audio Events/Simple")]
    public class AudioEvent : ScriptableObject {
        public AudioClip[] m_clips;

        public void Play(AudioSource source) {
            if (m_clips == null || m_clips.Length == 0) {
                return;
            }
            source.clip = m_clips[Random.Range(0, m_clips.Length)];
            source.Play();
        }
    }
}
