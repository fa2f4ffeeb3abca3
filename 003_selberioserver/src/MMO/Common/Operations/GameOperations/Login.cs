/*
 * Login's request carries an access guid, a data version, a protocol string and a reserved string.
 * The response returns the account profile: ids and a connection token, currencies, name,
 * vehicles, friends with byte states, xp, account and time values, clan, sales flags and
 * equipment.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Login : BaseOperation
    {
        public static readonly string PROTOCOL_ID = "1.0.4";
       
        public class Request : OperationData
        {
            public string m_accessGuid;
            public string m_dataVersion;
            /// <summary>
            /// Defaults to PROTOCOL_ID, so every new Request carries the current protocol string
            /// unless a caller overwrites it. m_reserved likewise starts as an empty string rather
            /// than null.
            /// </summary>
            public string m_protocol = PROTOCOL_ID;
            public string m_reserved = "";
        }

        public class Response : OperationData
        {
			public ELoginType m_eLoginType;

			public int m_iAccontId;
            public string m_strConnectionToken;

            public int m_iMoney;
            public int m_iGolds;
            
            public string m_strUserName;

            public Dictionary<int, SItemInfo> m_vehicles;
            public Dictionary<int, string> m_friends;
            public Dictionary<int, byte> m_friendsStates;
                        
            public int m_xp;
            public int m_iAccountType;
            public int m_iChatBannedMinutesTime;
            public int m_iSelectedVechicleId;

            public int m_iAccontCreateSecondsTime;
            public int m_vipEndSecondsTime;

            public int m_clanId;
            public SalesInfo m_sales;

            public Dictionary<byte, int> m_equip;
        }

        public override EType OpType { get { return EType.Login; } }
    }
}
