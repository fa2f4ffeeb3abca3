/*
 * Clan-info query by clan id, which Login sends when the account's clan id is positive. The answer
 * carries the clan's name, leader id, VIP flag, score, chat channel id and a member list. Each
 * member has an id, a name and a DateTime.
 */
using System;
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_GetClanInfo : BaseOperation
    {
        [System.Serializable]
        public class MemberInfo
        {
            public int m_id;
            public string m_name;
            public DateTime m_onlineUtf;
        }

        public class Request : OperationData
        {
            public int m_clanId;
        }

        public class Response : OperationData
        {
            public string m_name;
            public int m_leaderId;
            public bool m_vipClan;
            public int m_score;
            public int m_clanChatChannelId;
            public List<MemberInfo> m_members;
        }

        public override EType OpType { get { return EType.Cl2Rc_GetClanInfo; } }
    }
}
