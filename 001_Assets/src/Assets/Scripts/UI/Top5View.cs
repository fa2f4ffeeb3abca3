/*
 * Shows a leaderboard panel with the top five players and the local player's place between the
 * entries just above and just below. The shared Top5Info data is kept current in two ways:
 * OnEnable asks for a refresh when there is no data or the data is stale, and onUpdateData calls
 * UpdateStats whenever new data arrives. UpdateStats clears every row to "-", fills the rows that
 * have real entries, and then fades the panel in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

namespace UI
{
    public class TopPlayerView : MonoBehaviour
    {
        public CanvasGroup m_content;
        #region Properties
        /// <summary>
        /// Row i shows Top5[i], so this array needs at least as many rows as Top5 has entries.
        /// </summary>
        public TopPlayerViewItem[] m_itemsTop5;
        /// <summary>
        /// Needs at least three rows: 0 is the player ranked just above, 1 is the local player, 2
        /// is the player just below.
        /// </summary>
        public TopPlayerViewItem[] m_itemsMyPos;
        #endregion
                
        #region MessageHandlers
        void Start()
        {
            // The panel starts hidden and AnimateShow raises alpha once data has been drawn.
            m_content.alpha = 0.0f;
            // Unity calls Start after the first OnEnable, so the data requested there reaches
            // UpdateStats through this handler. The handler stays attached until OnDestroy, so the
            // view also receives updates while it is disabled.
            Reseption.RcClient.Instance.Rc.Top5Info.onUpdateData += UpdateStats;
        }

        void OnDestroy()
        {
            Reseption.RcClient.Instance.Rc.Top5Info.onUpdateData -= UpdateStats;
        }


        void OnEnable()
        {
            // With no data yet, a refresh is requested and drawing waits for the onUpdateData
            // event.
            if (!Reseption.RcClient.Instance.Rc.Top5Info.Inited)
            {
                Reseption.RcClient.Instance.Rc.Top5Info.TryUpdateData(Reseption.RcClient.Instance.Rc);
                return;
            }
            else
            {
                float timeDiff = Time.time - Reseption.RcClient.Instance.Rc.Top5Info.DataTime;
                // Data older than 180 seconds is refreshed, but the cached values are still drawn
                // at once so the panel is not empty while the request is pending.
                if (timeDiff > 3.0f * 60.0f)
                    Reseption.RcClient.Instance.Rc.Top5Info.TryUpdateData(Reseption.RcClient.Instance.Rc);

                UpdateStats();
            }
        }
        #endregion
        
        #region Logic
        void UpdateStats()
        {
            if (!Reseption.RcClient.Instance.Rc.Top5Info.Inited)
                return;

            // Every row is reset first so that rows missing from the new data do not keep text
            // from an earlier update.
            foreach (var item in m_itemsMyPos)
            {
                item.m_name.text = "-";
                item.m_position.text = "-";
                item.m_xp.text = "-";
            }

            foreach (var item in m_itemsTop5)
            {
                item.m_name.text = "-";
                item.m_position.text = "-";
                item.m_xp.text = "-";
            }

            // A positive xp marks an entry as present. The player block is drawn only when the
            // player has xp, and each neighbour row only when that neighbour has xp; otherwise the
            // row keeps "-".
            if (Reseption.RcClient.Instance.Rc.Top5Info.MyPos.xp > 0)
            {
                if (Reseption.RcClient.Instance.Rc.Top5Info.RelativeTop.xp > 0)
                {
                    m_itemsMyPos[0].m_position.text = Reseption.RcClient.Instance.Rc.Top5Info.RelativeTop.pos.ToString();
                    m_itemsMyPos[0].m_name.text = Core.Game.Instance.LocalizeString(Reseption.RcClient.Instance.Rc.Top5Info.RelativeTop.name);
                    m_itemsMyPos[0].m_xp.text = Reseption.RcClient.Instance.Rc.Top5Info.RelativeTop.xp.ToString();
                }
                m_itemsMyPos[1].m_position.text = Reseption.RcClient.Instance.Rc.Top5Info.MyPos.pos.ToString();
                m_itemsMyPos[1].m_name.text = Core.Game.Instance.LocalizeString(Reseption.RcClient.Instance.Rc.Top5Info.MyPos.name);
                m_itemsMyPos[1].m_xp.text = Reseption.RcClient.Instance.Rc.Top5Info.MyPos.xp.ToString();
                if (Reseption.RcClient.Instance.Rc.Top5Info.RelativeBottom.xp > 0)
                {
                    m_itemsMyPos[2].m_position.text = Reseption.RcClient.Instance.Rc.Top5Info.RelativeBottom.pos.ToString();
                    m_itemsMyPos[2].m_name.text = Core.Game.Instance.LocalizeString(Reseption.RcClient.Instance.Rc.Top5Info.RelativeBottom.name);
                    m_itemsMyPos[2].m_xp.text = Reseption.RcClient.Instance.Rc.Top5Info.RelativeBottom.xp.ToString();
                }
            }

            // Null entries and entries with no xp are skipped and keep "-".
            for (int i = 0; i < Reseption.RcClient.Instance.Rc.Top5Info.Top5.Length; i++ )
            {
                if (Reseption.RcClient.Instance.Rc.Top5Info.Top5[i] == null)
                    continue;
                
                if (Reseption.RcClient.Instance.Rc.Top5Info.Top5[i].xp <= 0)
                    continue;

                m_itemsTop5[i].m_name.text = Core.Game.Instance.LocalizeString(Reseption.RcClient.Instance.Rc.Top5Info.Top5[i].name);
                m_itemsTop5[i].m_position.text = Reseption.RcClient.Instance.Rc.Top5Info.Top5[i].pos.ToString();
                m_itemsTop5[i].m_xp.text = Reseption.RcClient.Instance.Rc.Top5Info.Top5[i].xp.ToString();
            }

            // Unity cannot start a coroutine on an inactive object, so a hidden view just sets
            // full alpha. StopAllCoroutines keeps two fades from running at the same time.
            if (gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
                StartCoroutine(AnimateShow());
            }
            else
                m_content.alpha = 1.0f;
        }

        IEnumerator AnimateShow()
        {
            float endTime = 1.0f;

            // The fade continues from the current alpha and adds 0.02 every 0.02 seconds. From 0
            // it takes about fifty steps, roughly one second, and it stops once alpha passes 1.0.
            float alpha = m_content.alpha;
            while (true)
            {
                yield return new WaitForSeconds(0.02f);
                alpha += 0.02f;
                m_content.alpha = alpha;

                if (alpha > endTime)
                    break;
            }
        }
        #endregion
    }
}
