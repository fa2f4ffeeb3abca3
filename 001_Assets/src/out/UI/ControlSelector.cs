/*
 * Shows which control scheme is chosen and broadcasts it. The index stored in PlayerPrefs places
 * m_selector over the matching button and is passed to Game.Instance.OnChangeControlsMode.
 * OnSelect saves a new index first and then repeats that step.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UI
{
    public class ControlSelector : MonoBehaviour
    {

        public Button[] m_arButtons;
        public Transform m_selector;


        // Start is called before the first frame update
        void Start()
        {
            UpdateControls();
        }

        void UpdateControls()
        {
            int iControls = PlayerPrefs.GetInt(GameSettings.PlayerPrefs_ControlId, 0);

            // The stored id indexes m_arButtons directly, so it must be below the array length.
            m_selector.position = m_arButtons[iControls].transform.position;

            if (Game.Instance.OnChangeControlsMode != null)
            {
                Game.Instance.OnChangeControlsMode(iControls);
            }
        }

        public void OnSelect(int iId)
        {
            PlayerPrefs.SetInt(GameSettings.PlayerPrefs_ControlId, iId);
            PlayerPrefs.Save();

            UpdateControls();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
