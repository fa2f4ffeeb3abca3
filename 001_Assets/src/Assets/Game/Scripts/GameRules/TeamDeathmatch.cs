/*
 * Team deathmatch rules: reports that an enemy team exists and shows round scores with the local
 * team's score first.
 */
using System.Collections;
using UnityEngine;
using LevelObjects;

namespace Rules
{
    public class TeamDeathmatch : GameRules
    {
        public override bool HaveEnamyTeam { get { return true; } }

        protected override void Init()
        {

        }

        protected override void OnUpdate()
        {

        }

        /// <summary>
        /// Scores arrive as "score1" and "score2". A team 1 player sees them in that order and
        /// anyone else sees them swapped; for example, score1 3 and score2 5 for a team 2 player
        /// gives SetTeamScores(5, 3). If either score is missing, the method returns before the
        /// base handler runs.
        /// </summary>
        public override void OnGameRulerEvent(int iEventId, Hashtable param)
        {
            switch ((GameRulerEvents)iEventId)
            {
                case GameRulerEvents.UPDATE_SCORES:
                    if (LocalPlayer != null)
                    {
                        int iTeam1Score = 0;
                        int iTeam2Score = 0;

                        if (!TryReadValue("score1", param, ref iTeam1Score))
                            return;

                        if (!TryReadValue("score2", param, ref iTeam2Score))
                            return;

                        if (LocalPlayer.Item.Team == 1)
                            m_canvas.SetTeamScores(iTeam1Score, iTeam2Score);
                        else
                            m_canvas.SetTeamScores(iTeam2Score, iTeam1Score);
                    }
                    break;
            }

            // Passes the event on so the base class still handles the round timer.
            base.OnGameRulerEvent(iEventId, param);
        }
    }
}
