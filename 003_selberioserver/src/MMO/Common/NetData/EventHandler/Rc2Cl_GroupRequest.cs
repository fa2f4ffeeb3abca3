/*
 * Event data for a request to join a group, with an account id and a name.
 */
using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// запрос на добавление в группу
  /// </summary>
  public class Rc2Cl_GroupRequest : Data
  {
    public int m_accId;
    public string m_name;

    public override EDataType Type
    {
      get { return EDataType.Rc2Cl_GroupRequest; }
    }

    /// <summary>
    /// Defaults to id 0 and an empty name.
    /// </summary>
    public Rc2Cl_GroupRequest()
      : this(0, "")
    {
    }

    public Rc2Cl_GroupRequest(int accId, string strName)
    {
      m_accId = accId;
      m_name = strName;
    }
  }
}
