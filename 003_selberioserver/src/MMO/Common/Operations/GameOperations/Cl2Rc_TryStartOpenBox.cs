/*
 * Cl2Rc_TryStartOpenBox sends a box slot index and receives a success flag along with an
 * RcBoxesState value.
 */
namespace MMO.Common.Operations
{
    // Try start open box
    public class Cl2Rc_TryStartOpenBox : BaseOperation
    {
        // Request
        public class Request : OperationData
        {
            public int m_boxSlotIndex;
        }

        // Response
        public class Response : OperationData
        {
            public bool m_success;
            public RcBoxesState m_state;
        }

        public override EType OpType { get { return EType.Cl2Rc_TryStartOpenBox; } }
    }
}
