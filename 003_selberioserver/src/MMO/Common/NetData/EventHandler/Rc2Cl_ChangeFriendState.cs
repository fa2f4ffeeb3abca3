using System;

namespace MMO.Common.NetData
{
    /// <summary>
    /// Изменить состояние друга
    /// </summary>
    public class Rc2Cl_ChangeFriendState : Data
    {
      /// <summary>
      /// Кого добавить / удалить из друзей
      /// </summary>
      public int m_friendId;
      /// <summary>
      /// В сети?
      /// </summary>
      public bool m_online;
      /// <summary>
      /// Друг?
      /// </summary>
      public bool m_friend;
      /// <summary>
      /// Имя
      /// </summary>
      public string m_name;

      public override EDataType Type
      {
        get { return EDataType.Rc2Cl_ChangeFriendState; }
      }

      /// <summary>
      /// Id 0, offline, not a friend, with an empty name.
      /// </summary>
      public Rc2Cl_ChangeFriendState()
        : this(0, false, false, "")
      {
      }

      public Rc2Cl_ChangeFriendState(int friendId, bool bOnline, bool bFriend, string strName)
      {
        m_friendId = friendId;
        m_online = bOnline;
        m_friend = bFriend;
        m_name = strName;
      }
    }
}
