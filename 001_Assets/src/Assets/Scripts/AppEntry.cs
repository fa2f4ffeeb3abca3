/*
 * Keeps one instance for the whole run. A second copy destroys itself in Awake, while the first
 * survives level loads and listens to Unity's log. Update pumps the reception client each frame,
 * and the click sound plays only when EnableSound is on and a source is set.
 */
using System.Text;
using UnityEngine;
using Reseption;

namespace EntryPoint
{
    // Lives in the Start scene for the whole run: pumps the reception client each frame,
    // keeps the log for support mails, plays the click sound
    public class AppEntry : MonoBehaviour
    {
        public AudioSource          m_clickSound;

        /// <summary>
        /// Capped by OnLogMessage, which keeps the most recent text.
        /// </summary>
        private StringBuilder       m_log = new StringBuilder();

        public static AppEntry Instance { get; private set; }

        public bool EnableSound { get; set; }

        public string Log
        {
            get { return m_log.ToString(); }
        }

        public static void DestroyGameObject(GameObject go, float time)
        {
            Destroy(go, time);
        }

        void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Application.logMessageReceived += OnLogMessage;
        }

        void OnDestroy()
        {
            // A duplicate destroyed in Awake never subscribed, so it must not clear Instance.
            if (Instance != this)
                return;
            Application.logMessageReceived -= OnLogMessage;
            Instance = null;
        }

        void Update()
        {
            RcClient.Instance.OnUpdate();
        }

        public void PlayClickSound()
        {
            if (EnableSound && m_clickSound != null)
                m_clickSound.Play();
        }

        private void OnLogMessage(string condition, string stackTrace, LogType type)
        {
            // Past 8000 characters the oldest 4000 are dropped, so 8050 characters become 4050
            // before the new line is added.
            if (m_log.Length > 8000)
                m_log.Remove(0, 4000);
            // Writes one "Type: message" line per log entry; stack traces are not kept.
            m_log.Append(type.ToString()).Append(": ").Append(condition).Append('\n');
        }
    }
}
