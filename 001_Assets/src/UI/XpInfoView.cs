/*
 * Pops up the xp and gold gained from damage info and fades its background out over m_effectTime
 * seconds. Each call compares the reward totals with the data the last completed fade ended on, so
 * only the gain since then is shown. A new call restarts the fade.
 */
using UnityEngine;
using System.Collections;
using MMO.Common.NetData;

namespace UI.Battle
{
    public class XpInfoView : MonoBehaviour
    {
        public UnityEngine.UI.Text m_text;
        public UnityEngine.CanvasGroup m_bg;
        public Utils.UiAnim.TextEffectsPlayer m_effect;

        public float m_effectTime = 3.0f;
        private float m_startShowTime;

        /// <summary>
        /// Baseline totals; set to zero values on the first call and replaced with the shown data
        /// only when a fade completes.
        /// </summary>
        private Sv2Cl_DamageInfo m_lastData;

        public void ShowDamageInfo(Sv2Cl_DamageInfo data)
        {
            if (m_lastData == null)
            {
                m_lastData = new Sv2Cl_DamageInfo();
                m_lastData.rewardXp = 0;
                m_lastData.rewardGold = 0;

                m_startShowTime = Time.time;
            }
            var xp = data.rewardXp - m_lastData.rewardXp;
            var gold = data.rewardGold - m_lastData.rewardGold;

            // Gains below 1 in both xp and gold show nothing.
            if (xp < 1 && gold < 1)
                return;

            m_text.gameObject.SetActive(true);
            string buf = string.Empty;
            // e.g. gains of 15 xp and 3 gold give "+15 xp, +3 gold"; a gold-only gain gives "+3
            // gold".
            if (xp >= 1)
            {
                buf = "+" + ((int)xp).ToString() + " xp";
                if (gold >= 1)
                    buf += ", ";

            }
            if (gold >= 1)
                buf += "+" + ((int)gold).ToString() + " gold";

            m_effect.ChangeText(buf);
            m_startShowTime = Time.time;
            // Stopping the running fade skips its baseline update, so the next call still diffs
            // against the older data.
            StopAllCoroutines();
            StartCoroutine(AnimationFade(data));
        }

        void Start()
        {
            m_bg.alpha = 0;
            m_text.gameObject.SetActive(false);
        }

        IEnumerator AnimationFade(Sv2Cl_DamageInfo data)
        {
            m_bg.alpha = 1.0f;
            while (true)
            {
                yield return null;
                // Alpha falls linearly, e.g. 1.5 s into a 3 s effect it is 0.5.
                m_bg.alpha = Mathf.Lerp(1.0f, 0.0f, (Time.time - m_startShowTime) / m_effectTime);
                if (Time.time - m_startShowTime > m_effectTime)
                    break;
            }
            m_bg.alpha = 0.0f;
            m_text.gameObject.SetActive(false);
            m_lastData = data;
        }
    }
}
