/*
 * Opens options: on start it hooks the Button on this object, and each press instantiates a fresh
 * copy of the OptionsDlg prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using LevelObjects;
using Reseption;
using Core;

namespace UI
{
    [RequireComponent(typeof(ButtonContentAnimator))]
    public class OptionsBtn : MonoBehaviour
    {
        public OptionsDlg m_options;
        void Start()
        {
            var btn = GetComponent<Button>();
            btn.onClick.AddListener(OnPress);
        }

        void OnPress()
        {
            Instantiate(m_options);
        }


    }
}
