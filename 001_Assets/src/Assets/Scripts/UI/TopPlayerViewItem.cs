using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    // A row of the top players' table: the place, the name and the xp
    public class TopPlayerViewItem : MonoBehaviour
    {
        public Text m_position;
        public Text m_name;
        public Text m_xp;
    }
}
