/*
 * Event data for a friend request: the sender's account id and name.
 */
using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// запрос на добавление в друзья
  /// </summary>
  public class Rc2Cl_AddFriendRequest : Data
  {
    public int m_senderAccId;
    public string m_senderName;

    public override EDataType Type
    {
      get { return EDataType.Rc2Cl_AddFriendRequest; }
    }

    /// <summary>
    /// Defaults to account id 0 and an empty name rather than null.
    /// </summary>
    public Rc2Cl_AddFriendRequest()
      : this(0, "")
    {
    }

    public Rc2Cl_AddFriendRequest(int accId, string name)
    {
      m_senderAccId = accId;
      m_senderName = name;
    }
  }
}
