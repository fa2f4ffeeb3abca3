/*
 * Shows the player's level name and the progress toward the next level, refreshed once a second
 * from the client's XP. The coroutine restarts on each enable after a 0.1-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using Reseption;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class PlayerLvlView : MonoBehaviour
    {
        public Text m_text;
        public Image m_progressView;
        void OnEnable()
        {
            StartCoroutine(UpdateXpView());
        }

        IEnumerator UpdateXpView()
        {
            yield return new WaitForSeconds(0.1f);
            while (true)
            {
                m_text.text = Core.Game.Xp2LevelName(RcClient.Instance.Rc.Xp);
                var level = Core.Game.Xp2LevelId(RcClient.Instance.Rc.Xp);
                // Progress is the share of this level's XP span already covered, e.g. thresholds
                // 100 and 300 with 200 XP give 0.5. At the last level there is no next threshold,
                // so the bar is full.
                if (StaticDb.Instance.levelup.ContainsKey(level + 1))
                {
                    float progress = (float)(RcClient.Instance.Rc.Xp - StaticDb.Instance.levelup[level].xp.Value)
                        / (float)(StaticDb.Instance.levelup[level + 1].xp.Value - StaticDb.Instance.levelup[level].xp.Value);
                    m_progressView.fillAmount = progress;
                }
                else
                {
                    m_progressView.fillAmount = 1;
                }
                yield return new WaitForSeconds(1);
            }
        }

    }
}
