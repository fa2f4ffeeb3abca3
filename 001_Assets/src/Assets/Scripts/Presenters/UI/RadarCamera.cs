/*
 * Throttles a camera: every 0.2 seconds it enables the camera for a single frame and then disables
 * it, so it renders about five times a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class RadarCamera : MonoBehaviour
    {

        void Start()
        {
            StartCoroutine(RenderDelay());
        }

        IEnumerator RenderDelay()
        {
            var c = GetComponent<Camera>();
            while (true)
            {
                yield return new WaitForSeconds(0.2f);
                c.enabled = true;
                yield return null;
                c.enabled = false;
                
            }

        }
    }
}
