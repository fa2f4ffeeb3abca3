/*
 * Cl2Rc_GetUserInfo sends one account id. The response returns an id, a name, xp, an online flag
 * and an integer online-date value.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_GetUserInfo : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_accId;
        }

        public class Response : OperationData
        {
            public int m_id;
            public string m_name;
            public int m_xp;

            public bool m_online;
            public int m_onlineDateH;
        }

        public override EType OpType { get { return EType.Cl2Rc_GetUserInfo; } }
    }
}
