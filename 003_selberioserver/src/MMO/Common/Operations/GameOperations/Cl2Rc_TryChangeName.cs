/*
 * Cl2Rc_TryChangeName sends the requested name string; the response holds nothing but a one-byte
 * result code.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryChangeName : BaseOperation
    {
        // Request 
        public class Request : OperationData
        {
            public string m_name;
        }

        // Response
        public class Response : OperationData
        {
            public byte m_iErrorCode; // 0 - OK, 1 - same name, 2 - dublicate
        }

        public override EType OpType { get { return EType.Cl2Rc_TryChangeName; } }
    }
}
