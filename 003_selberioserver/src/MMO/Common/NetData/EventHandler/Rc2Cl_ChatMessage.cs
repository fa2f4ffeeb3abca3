/*
 * Event data for one chat message: channel, sender name, text, ids, time and sender details.
 */
using System;

namespace MMO.Common.NetData
{
  /// <summary>
  /// Сообщения чата
  /// </summary>
  public class Rc2Cl_ChatMessage : Data
  {
    public byte m_messageType;
    public int m_channelId;
    public string m_name;
    public string m_message;
    public int m_messageId;
    public int m_time;
    public int m_accountType;
    public int m_messagerAccId;
    /// <summary>
    /// Stored as a byte rather than a bool; the default constructor sets it to 0.
    /// </summary>
    public byte m_isVip;
    public int m_level;

    public override EDataType Type
    {
      get { return EDataType.Rc2Cl_ChatMessage; }
    }

    public Rc2Cl_ChatMessage()
      : this(0, 0, "", "", 0, 0, 0, 0, 0, 0)
    {
    }

    /// <summary>
    /// Arguments map one to one onto the fields in declaration order, from type first to level
    /// last.
    /// </summary>
    public Rc2Cl_ChatMessage(byte type, int channel, string name, string message, int iMessageId, int time, int accType, int messagerAccId, byte vip, int level)
    {
      m_messageType = type;
      m_channelId = channel;
      m_name = name;
      m_message = message;
      m_messageId = iMessageId;
      m_time = time;
      m_accountType = accType;
      m_messagerAccId = messagerAccId;
      m_isVip = vip;
      m_level = level;
    }
  }
 }
