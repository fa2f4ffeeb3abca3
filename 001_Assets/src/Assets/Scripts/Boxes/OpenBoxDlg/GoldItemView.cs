/*
 * Writes an amount as signed text; for example, 50 shows as "+50".
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Boxes.OpenBoxDlg
{
    public class GoldItemView : MonoBehaviour
    {
        public Text m_count;

        public void Init(int count)
        {
            m_count.text = "+" + count.ToString();
        }
    }
}
