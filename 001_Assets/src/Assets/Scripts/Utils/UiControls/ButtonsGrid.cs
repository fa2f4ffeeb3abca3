/*
 * Makes a row of buttons act as a single choice: clicking one records its index in ActiveButtonId
 * and tints it m_active while the rest get m_noActive. Start selects the first button, so
 * m_buttons must hold at least one entry. Extra click handlers can be attached per index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace Utils.UiControls
{
    public class ButtonsGrid : MonoBehaviour
    {
        public int ActiveButtonId { get; private set; }
        public Button[] m_buttons;
        public Color m_active;
        public Color m_noActive;
        public void Start()
        {
            for (int i = 0; i < m_buttons.Length; i++)
            {
                // A per-iteration copy is needed; the lambda would otherwise capture the shared
                // loop variable and see its final value.
                var index = i;
                m_buttons[i].onClick.AddListener(() => { OnButtonClick(index); });
            }
            // Invoking the click runs the selection handler and any listeners already attached.
            m_buttons[0].onClick.Invoke();
        }
        private void OnButtonClick(int index)
        {
            ActiveButtonId = index;
            foreach (var button in m_buttons)
                button.targetGraphic.color = m_noActive;
            m_buttons[index].targetGraphic.color = m_active;
        }
        public void AddListner(int index, UnityAction action)
        {
            m_buttons[index].onClick.AddListener(action);
        }
        public void RemoveListner(int index, UnityAction action)
        {
            m_buttons[index].onClick.RemoveListener(action);
        }
    }
}
