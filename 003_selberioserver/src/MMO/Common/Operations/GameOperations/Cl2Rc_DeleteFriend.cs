/*
 * Message shapes for deleting a friend: the request names the friend by id, and the response
 * returns a success flag with a friend id.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_DeleteFriend : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_friendId;
        }

        public class Response : OperationData
        {
            public bool m_success;
            public int m_friendId;
        }

        public override EType OpType { get { return EType.Cl2Rc_DeleteFriend; } }
    }
}
