/*
 * Picks the UI language when enabled and lets the button open a language selection dialog. The
 * starting language is the PlayerPrefs "language" value if one is stored; otherwise it is a
 * default derived from the device's system language. OnSelectLanguage applies a choice, closes the
 * dialog and shows only the view whose language matches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UI
{
    public class ButtonSelectLanguage : MonoBehaviour
    {
        public LanguageContentView[] m_arLanguages;
        public Transform m_selectDlg;

        private void OnEnable()
        {
            int iDefaultLanguage = (int)ELanguage.EN;
            // Russian, Belarusian, Slovenian and Ukrainian map to RU and Italian maps to IT; every
            // other system language stays EN.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                case SystemLanguage.Belarusian:
                case SystemLanguage.Slovenian:
                case SystemLanguage.Ukrainian:
                    iDefaultLanguage = (int)ELanguage.RU;
                    break;
                case SystemLanguage.Italian:
                    iDefaultLanguage = (int)ELanguage.IT;
                    break;
            }

            OnSelectLanguage(PlayerPrefs.GetInt("language", iDefaultLanguage));
            // The listener is added on each enable and removed in OnDisable, so it is registered
            // once while the component is active.
            GetComponent<Button>().onClick.AddListener(OnShowDlg);
        }

        void OnChangeLanguage()
        {
            foreach (var l in m_arLanguages)
            {
                if (LocalizedText.Language == l.m_eName)
                {
                    l.m_view.gameObject.SetActive(true);
                }
                else
                {
                    l.m_view.gameObject.SetActive(false);
                }
            }
        }

        private void OnDisable()
        {
            GetComponent<Button>().onClick.RemoveListener(OnShowDlg);
        }

        private void OnShowDlg()
        {
            m_selectDlg.gameObject.SetActive(true);
        }

        public void OnSelectLanguage(int language)
        {
            LocalizedText.SelectLanguage((ELanguage)language);
            m_selectDlg.gameObject.SetActive(false);
            OnChangeLanguage();
        }
    }
}
