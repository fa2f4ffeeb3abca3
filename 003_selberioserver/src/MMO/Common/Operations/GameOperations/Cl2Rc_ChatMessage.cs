/*
 * Cl2Rc_ChatMessage carries a byte type code, a channel id, message text and an integer message id
 * in the request, with an empty response.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_ChatMessage : BaseOperation
    {
        public class Request : OperationData
        {
            public byte m_type;
            public int m_iChannelId;
            public string m_message;
            public int m_iMessageId;
        }

        public class Response : OperationData
        {

        }

        public override EType OpType { get { return EType.Cl2Rc_ChatMessage; } }
    }
}
