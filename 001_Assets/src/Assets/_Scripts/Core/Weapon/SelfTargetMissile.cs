using UnityEngine;
using LevelObjects;

namespace Core {
    namespace Weapon {
        public class SelfTargetMissile : TargeringModule {

            public float m_targetingTime;
            public float m_distance;
            public float m_angle;
            public LayerMask m_layerMask;

            private ForeignPlayer m_target = null;
            private State m_state;
            private float m_startTargetingTime;
            float m_oldFindTargetTime = 0.0f;
            public enum State
            {
                FIND,
                TARGETING,
                TARGET_LOCKED
            }
        }
    }
}
