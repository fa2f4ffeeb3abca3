/*
 * Cl2Rc_GroupAction carries a single byte action code in the request and an empty response.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_GroupAction : BaseOperation
    {
        public class Request : OperationData
        {
           public byte m_action;
        }

        public class Response : OperationData
        {
            
        }

        public override EType OpType { get { return EType.Cl2Rc_GroupAction; } }
    }
}
