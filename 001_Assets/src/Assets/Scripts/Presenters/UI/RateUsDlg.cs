/*
 * Rating prompt: the low-rating button just hides it, while the top-rating button opens the store
 * page, saves a fixed "rateus" value and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class RateUsDlg : MonoBehaviour
    {

        public void OnPressRate14()
        {
            gameObject.SetActive(false);
        }

        public void OnPressRate5()
        {
            Application.OpenURL("market://details?id=com.example.versuspixels");
            PlayerPrefs.SetInt("rateus", -9999999);
            PlayerPrefs.Save();
            gameObject.SetActive(false);
        }


    }
}
