/*
 * Cl2Rc_ServerQuestionResult sends a guid string together with a boolean result and expects an
 * empty response payload.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_ServerQuestionResult : BaseOperation
    {

        public class Request : OperationData
        {
            public string m_guid;
            public bool m_result;
        }

        public class Response : OperationData
        {
           
        }

        public override EType OpType { get { return EType.Cl2Rc_ServerQuestionResult; } }
    }
}
