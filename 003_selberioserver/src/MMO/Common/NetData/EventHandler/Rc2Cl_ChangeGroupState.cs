/*
 * Event data for a group state change of an account, with the command sent as a byte.
 */
using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Изменить состояние группы
  /// </summary>
  public class Rc2Cl_ChangeGroupState : Data
  {
    public int m_accId;
    public byte m_state;
    public string m_name;

    public override EDataType Type
    {
      get { return EDataType.Rc2Cl_ChangeGroupState; }
    }

    public Rc2Cl_ChangeGroupState()
      : this(0, EGroupStateCommand.NO_SUCH, "")
    {
    }

    public Rc2Cl_ChangeGroupState(int accId, EGroupStateCommand eState, string strName)
    {
      m_accId = accId;
      // The EGroupStateCommand is stored as its byte value, so m_state must be cast back to the
      // enum to read it.
      m_state = (byte)eState;
      m_name = strName;
    }
  }
}
