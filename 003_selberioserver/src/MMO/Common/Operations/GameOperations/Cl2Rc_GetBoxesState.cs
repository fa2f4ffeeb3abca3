/*
 * Box-state query with an empty request. The response holds one RcBoxesState: four box ids, an
 * opening index and an opening end time.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_GetBoxesState : BaseOperation
    {
        public class Request : OperationData
        {

        }

        public class Response : OperationData
        {
            public RcBoxesState m_state;
        }

        public override EType OpType { get { return EType.Cl2Rc_GetBoxesState; } }
    }
}
