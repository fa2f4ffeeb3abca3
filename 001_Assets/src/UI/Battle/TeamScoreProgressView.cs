/*
 * Shows one team's score as text and an optional fill bar, using the avatar's own team or the
 * opposing team depending on m_isFriend. It listens for game-rules changes to "score1" and
 * "score2". When a player connects, it replays both current values through the same handler. The
 * first relevant change with a bar present reads "maxscore" and caches it.
 */
using UnityEngine;
using MMO.Client.Unity.World.Objects;
using MMO.Client.Unity;
using MMO.DbProxy;

namespace UI.Battle
{
    public class TeamScoreProgressView : MonoBehaviour
    {
        public bool m_isFriend = false;
        public UnityEngine.UI.Image m_progress;
        public UnityEngine.UI.Text m_cout;

        /// <summary>
        /// Cached "maxscore" rules property; it stays null while m_progress is null, in which case
        /// 0 is passed as the maximum.
        /// </summary>
        object m_maxScore = null;
        public void UpdateProgress(int score, int maxScore)
        {
            if (m_progress != null)
                m_progress.fillAmount = (float)score / (float)maxScore;
            m_cout.text = score.ToString();
        }

        void Start()
        {
            Core.Game.Instance.OnConnectPlayer += OnConnectPlayer;
            Core.Game.Instance.onGameRulesPropertyChanged += OnGameRulesPropertyChanged;
        }

        void OnDestroy()
        {
            Core.Game.Instance.OnConnectPlayer -= OnConnectPlayer;
            Core.Game.Instance.onGameRulesPropertyChanged -= OnGameRulesPropertyChanged;
        }

        void OnConnectPlayer(MMO.Client.Unity.Item player)
        {
            OnGameRulesPropertyChanged("score1", Core.Game.Instance.NetGame.Scene.RulesImpl.GetProperty("score1"));
            OnGameRulesPropertyChanged("score2", Core.Game.Instance.NetGame.Scene.RulesImpl.GetProperty("score2"));
        }

        void OnGameRulesPropertyChanged(string name, object value)
        {
            // "score1" maps to team 1 and "score2" to team 2; any other property name is ignored.
            int tid = 0;
            if (name == "score1")
                tid = 1;
            if (name == "score2")
                tid = 2;
            if (tid != 0 && MMO.Client.Unity.NetGame.Instance.Avatar != null)
            {
                int maxScore = 0;
                if (m_maxScore == null)
                {
                    if (m_progress != null)
                        m_maxScore = MMO.Client.Unity.NetGame.Instance.Scene.RulesImpl.GetProperty("maxscore");
                }
                // The friend view takes the avatar's team score, and the enemy view takes the
                // other team's.
                if ((MMO.Client.Unity.NetGame.Instance.Avatar.Team == tid && m_isFriend) ||
                   (MMO.Client.Unity.NetGame.Instance.Avatar.Team != tid && !m_isFriend))
                {
                    var s = value as int?;
                    if (m_maxScore != null)
                        maxScore = (m_maxScore as int?).Value;
                    UpdateProgress(s.Value, maxScore);
                }
            }
        }
    }
}
