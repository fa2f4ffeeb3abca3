/*
 * Cl2Sv_SendEmojiMessage sends one emoji string and defines a response class with no fields.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_SendEmojiMessage : BaseOperation
    {
        public class Request : OperationData
        {
            public string m_emoji;
        }

        public class Response : OperationData
        {

        }

        public override EType OpType { get { return EType.Cl2Sv_SendEmojiMessage; } }
    }
}
