/*
 * Registers its GameObject as a mini-map tile with the current rules' mini-map: on enable it
 * registers, on disable it hides, and on destroy it removes. With m_updatePos set it reports its
 * position every frame. Each call is made only when the rules and the mini-map exist.
 */
using System;
using System.Collections;
using UnityEngine;

namespace UI.MiniMap
{
    public class SimpleElement : MonoBehaviour
    {
        public ETileType m_eType;
        public Color m_color;
        [Range(0,3)]
        public int m_iLayerId;
        public bool m_updatePos;

        private void OnEnable()
        {
            // Registration happens one frame after enabling, inside the coroutine, not in OnEnable
            // itself.
            StartCoroutine(OnEnableDelay());
            if (m_updatePos)
            {
                StartCoroutine(OnUpdateDelay());
            }
        }

        private void OnDisable()
        {
            if (Core.Game.Instance.Rules != null && Core.Game.Instance.Rules.MiniMap != null)
            {
                Core.Game.Instance.Rules.MiniMap.OnDisableTile(this);
            }
            
            // Also ends the position loop, and OnEnable restarts it the next time the object is
            // enabled.
            StopAllCoroutines();
        }

        private void OnDestroy()
        {
            if (Core.Game.Instance.Rules != null && Core.Game.Instance.Rules.MiniMap != null)
            {
                Core.Game.Instance.Rules.MiniMap.OnDestroyTile(this);
            }
        }

        IEnumerator OnEnableDelay()
        {
            yield return null;
            if (Core.Game.Instance.Rules != null && Core.Game.Instance.Rules.MiniMap != null)
            {
                Core.Game.Instance.Rules.MiniMap.OnEnableTile(this);
            }
        }

        IEnumerator OnUpdateDelay()
        {
            yield return null;
            // Checked each frame, so clearing m_updatePos at runtime stops the updates.
            while (m_updatePos)
            {
                if (Core.Game.Instance.Rules != null && Core.Game.Instance.Rules.MiniMap != null)
                {
                    Core.Game.Instance.Rules.MiniMap.UpdatePos(this);
                }
                yield return null;
            }
        }
    }
}
