/*
 * Carries the end-of-round outcome: the winning team id, one GameEndPlayerResult per player, and
 * the m_clansRespectAdd map.
 */
using System;
using System.Collections.Generic;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Результат игрока в завершенном раунде
  /// </summary>
  public class GameEndPlayerResult
  {
    public int m_accountId;
    public int m_golds;
    public int m_money;
    public int m_xp;
    public int m_kills;
    public int m_death;
    public int m_clanRespect;
    public bool m_winner;
  }
  public class GameEnd : Data
  {
    public int m_winnerTeamId;
    public List<GameEndPlayerResult> m_results;
    public Dictionary<int, int> m_clansRespectAdd;

    public override EDataType Type
    {
      get { return EDataType.GameEnd; }
    }

    /// <summary>
    /// Needed because EventDataReader's static constructor instantiates every Data subclass; it
    /// leaves both collections null.
    /// </summary>
    public GameEnd()
      : this(0, null, null)
    {
    }

    public GameEnd(int iWinnerTeam, List<GameEndPlayerResult> result, Dictionary<int,int> respects)
    {
      m_winnerTeamId = iWinnerTeam;
      m_results = result;
      m_clansRespectAdd = respects;
    }
  }
}
