/*
 * Countdown that shows each number for one second, then deactivates its object, e.g. ShowTimer(3)
 * shows 3, 2, 1. A start of 0 or less still shows once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class RespTimeDlg : MonoBehaviour
    {
        public Text m_text;


        public void ShowTimer(int iCount)
        {
            StartCoroutine(AnimateTimer(iCount));
        }

        IEnumerator AnimateTimer(int iCount)
        {
            while (true)
            {
                m_text.text = iCount.ToString();
                yield return new WaitForSeconds(1);
                iCount--;
                if (iCount <= 0)
                    break;
            }
            gameObject.SetActive(false);
        }

        void Update()
        {
            
        }
    }
}
