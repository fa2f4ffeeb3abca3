/*
 * Event data telling a client which game host to join, along with a token and the level name.
 */
using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Send game host
  /// </summary>
  public class Rc2Cl_JoinGame : Data
  {
    public string m_host;
    public string m_token;
    public string m_levelName;

    public override EDataType Type
    {
      get { return EDataType.Rc2Cl_JoinGame; }
    }

    /// <summary>
    /// All three strings default to empty, not null.
    /// </summary>
    public Rc2Cl_JoinGame()
      : this("", "", "")
    {
    }

    public Rc2Cl_JoinGame(string host, string token, string levelname)
    {
      m_host = host;
      m_token = token;
      m_levelName = levelname;
    }
  }
}
