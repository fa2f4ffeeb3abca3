/*
 * Defines the three connection states of this client section. It also defines the fields of one
 * chat message: sender account, channel, name, text, time, id, account type, message type, VIP
 * flag and account level.
 */
using System;
using ExitGames.Client.Photon;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using UnityEngine;

namespace MMO.Client.Unity.Reseption
{
    public enum ERcConnectState
    {
        DISCONNECT,
        WAITING_FOR_CONNECT,
        CONNECT
    }

    public struct SChatMessage
    {
        public Int32 m_iAccId;
        public Int32 m_iChannelId;
        public string m_strName;
        public string m_strMessage;
        public string m_strTime;
        public Int32 m_iMessageId;
        public Int32 m_iAccountType;
        public EChatMessageType m_eType;
        public Boolean m_isVip;
        public Int32 m_accLevel;
    }
}
