/*
 * Cl2Rc_JoinToCustomGame sends a game guid and a password string and gets back only a success
 * flag.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_JoinToCustomGame : BaseOperation
    {
        public class Request : OperationData
        {
            public string m_guid;
            public string m_password;
        }

        public class Response : OperationData
        {
            public bool m_success;
        }

        public override EType OpType { get { return EType.Cl2Rc_JoinToCustomGame; } }
    }
}
