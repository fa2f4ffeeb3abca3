/*
 * Plays the app's click sound whenever the Button on the same object is clicked, listening only
 * while this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UI
{
    [RequireComponent(typeof(Button))]
    public class ButtonSound : MonoBehaviour
    {
        private void OnClickButton()
        {
            EntryPoint.AppEntry.Instance.PlayClickSound();
        }

        void OnEnable()
        {
            GetComponent<Button>().onClick.AddListener(OnClickButton);
        }
        private void OnDisable()
        {
            GetComponent<Button>().onClick.RemoveListener(OnClickButton);
        }
    }
}
