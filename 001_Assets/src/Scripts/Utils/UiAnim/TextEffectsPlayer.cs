/*
 * Sets a Text's string and, only when the string actually changes, plays each effect in m_effects
 * on it.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Utils.UiAnim
{
    [RequireComponent(typeof(Text))]
    public class TextEffectsPlayer : MonoBehaviour
    {
        public TextChangeEffect[] m_effects;
        Text m_source;
        public void ChangeText(string text)
        {
            // Looked up here as well, for calls that arrive before OnEnable has run.
            if (m_source == null)
                m_source = GetComponent<Text>();
            if (m_source.text != text)
            {
                m_source.text = text;
                foreach (var effect in m_effects)
                    effect.Play(m_source);
            }
        }
        public void OnEnable()
        {
            m_source = GetComponent<Text>();
        }
        public void OnDisable()
        {
        }
    }
}
