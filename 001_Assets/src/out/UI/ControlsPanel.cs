/*
 * Shows this panel only when its m_iId matches the selected control scheme. It stays subscribed
 * while inactive, until it is destroyed, so a later change can reactivate it.
 */
using Core;
using UnityEngine;

namespace UI
{
    public class ControlsPanel : MonoBehaviour
    {
        public int m_iId;

        // Start is called before the first frame update
        void Start()
        {
            int iControls = PlayerPrefs.GetInt(GameSettings.PlayerPrefs_ControlId, 0);

            gameObject.SetActive(m_iId == iControls);
            Game.Instance.OnChangeControlsMode += OnChangeControlsMode;
        }

        private void OnDestroy()
        {
            Game.Instance.OnChangeControlsMode -= OnChangeControlsMode;
        }

        void OnChangeControlsMode(int iId)
        {
            gameObject.SetActive(m_iId == iId);
        }
    }
}
