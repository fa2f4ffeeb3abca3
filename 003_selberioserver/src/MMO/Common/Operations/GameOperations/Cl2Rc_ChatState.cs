/*
 * The Cl2Rc_ChatState request carries a channel id, a byte state code and a message id; nothing
 * comes back in the response.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_ChatState : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_iChatChannelId; //use in multyplayer
            public byte m_state;
            public int m_iMessageId;
        }

        public class Response : OperationData
        {

        }

        public override EType OpType { get { return EType.Cl2Rc_ChatState; } }
    }
}
