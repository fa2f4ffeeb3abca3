using UnityEngine;

namespace LevelObjects.Game
{
    // A hat or a mask a robot wears
    public class HatView : MonoBehaviour
    {
        public bool m_isHat;
        public bool m_isMask;
        public Sprite m_icon;
    }
}
