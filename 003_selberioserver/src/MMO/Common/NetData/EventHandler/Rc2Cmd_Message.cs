/*
 * Text message event whose m_type byte selects a Rc2CmdMessageType.
 */
using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Byte-backed with implicit values: Normal is 0 and NewsScroll is 1, so the default m_type of 0
  /// means Normal.
  /// </summary>
  public enum Rc2CmdMessageType : byte
  {
    Normal,
    NewsScroll,
  }

  /// <summary>
  /// Текстовое сообщение
  /// </summary>
  public class Rc2Cmd_Message : Data
  {
    /// <summary>
    /// Сообщение
    /// </summary>
    public string m_message;
    /// <summary>
    /// Тип сообщения
    /// </summary>
    public byte m_type;

    public override EDataType Type
    {
      get { return EDataType.Rc2Cmd_Message; }
    }

    public Rc2Cmd_Message()
      : this("", 0)
    {
    }

    public Rc2Cmd_Message(string strMessage, byte type)
    {
      m_message = strMessage;
      m_type = type;
    }
  }
}
