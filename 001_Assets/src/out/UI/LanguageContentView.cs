using UnityEngine;

namespace UI
{
    // What shows while a language is selected
    [System.Serializable]
    public class LanguageContentView
    {
        public ELanguage m_eName;
        public Component m_view;
    }
}
