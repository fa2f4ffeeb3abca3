/*
 * Animates a sweep across an Image by raising the material's _BlinkPos from 0 past _BlinkSize at
 * m_speed per second. It then sets the position to -10000 and waits m_timeDelay before repeating.
 * With a size of 2 and a speed of 4, each sweep takes about 0.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Effects
{
    public class UiBlinkShader : MonoBehaviour
    {
        public Image m_image;
        public float m_size;
        public float m_timeDelay;
        public float m_speed;

        Material m_material;

        void OnEnable()
        {
            if (m_material == null)
            {
                m_material = m_image.material;
                // The material is copied once, so the animated values do not change other Images
                // that share the original.
                m_material = new Material(m_material);
                m_image.material = m_material;
            }
            // Stopping first means enabling again never leaves two sweeps running at once.
            StopAllCoroutines();
            StartCoroutine(AnimateUpdate());
        }

        IEnumerator AnimateUpdate()
        {
            yield return null;

            m_material.SetFloat("_BlinkSize", m_size);
            m_material.SetFloat("_BlinkPos", 0);

            while (true)
            {
                float fProgress = 0;

                while (true)
                {
                    fProgress += m_speed * Time.deltaTime;
                    m_material.SetFloat("_BlinkPos", fProgress);

                    if (fProgress > m_size)
                        break;

                    yield return null;
                }

                m_material.SetFloat("_BlinkPos", -10000f);

                yield return new WaitForSeconds(m_timeDelay);
            }
            
        }
    }
}
