/*
 * Resizes a message background to fit how many child messages are active, and hides the background
 * when none are.
 */
using UnityEngine;

namespace UI
{
    public class MessageBox : MonoBehaviour
    {
        public RectTransform m_bg;
        public Transform m_messages;

        void Start () 
        {
		
        }
	
        // Update is called once per frame
        void Update ()
        {
            // Counts children active in the hierarchy, so messages hidden by an inactive parent
            // don't count.
            int count = 0;
            for (int i = 0; i < m_messages.childCount; i++)
            {
                if (m_messages.GetChild(i).gameObject.activeInHierarchy)
                {
                    count++;
                }
            }

            if (count == 0)
            {
                m_bg.gameObject.SetActive(false);
            }
            else
            {
                m_bg.gameObject.SetActive(true);

                // Width grows by 164 per message plus 60, so 3 messages give 552, and the height
                // is kept.
                m_bg.sizeDelta = new Vector2(164 * count + 60, m_bg.sizeDelta.y);
            }
        }
    }
}
