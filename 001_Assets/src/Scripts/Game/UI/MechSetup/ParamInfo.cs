using UnityEngine;
using UnityEngine.UI;

namespace UI.MechSetup
{
    // A stat line of the weapon info: which stat, the line's object and its value's text
    [System.Serializable]
    public class ParamInfo
    {
        public enum EParamType
        {
            DAMAGE,
            ATTACK_SPEED,
            RANGE,
            BULLETS_COUNT,
            RELOAD_TIME,
            AOE,
        }

        public EParamType m_type;
        /// <summary>
        /// This object is hidden when the stat is zero or does not apply to the weapon.
        /// </summary>
        public Component m_obj;
        public Text m_value;
    }
}
