/*
 * Request shape for Cl2Rc_ChatBan: a channel id, a user name, an account id, a message and a count
 * of hours. The response has no fields.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_ChatBan : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_iChannelId;
            public string m_userName;

            public string m_message;
            public int m_iHours;
            public int m_iAccId;
        }

        public class Response : OperationData
        {

        }

        public override EType OpType { get { return EType.Cl2Rc_ChatBan; } }
    }
}
