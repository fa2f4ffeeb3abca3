/*
 * Pages through m_arSlides with wraparound. Next after the last slide goes to index 0, and Prev
 * before the first goes to the last. Each press hides every slide, then shows only the current
 * one.
 */
using UnityEngine;

namespace UI
{
    public class BrifingScreen : MonoBehaviour
    {
        public Transform[] m_arSlides;

        private int m_iCurrSlide = 0;

        public void OnPressNext()
        {
            ++m_iCurrSlide;
            if (m_iCurrSlide >= m_arSlides.Length)
            {
                m_iCurrSlide = 0;
            }
            foreach (Transform it in m_arSlides)
            {
                it.gameObject.SetActive(false);
            }
            m_arSlides[m_iCurrSlide].gameObject.SetActive(true);
        }

        public void OnPressPrev()
        {
            --m_iCurrSlide;
            // With one slide, both buttons keep index 0.
            if (m_iCurrSlide < 0)
            {
                m_iCurrSlide = m_arSlides.Length - 1;
            }
            foreach (Transform it in m_arSlides)
            {
                it.gameObject.SetActive(false);
            }
            m_arSlides[m_iCurrSlide].gameObject.SetActive(true);
        }
    }
}
