namespace MMO.Common.Operations
{
    // Try end open box now
    public class Cl2Rc_TryEndOpenBox : BaseOperation
    {
        // Request
        public class Request : OperationData
        {
            public int m_boxSlotIndex;
            public bool m_useMoney;
        }

        // Response
        public class Response : OperationData
        {
            public int m_money;
            public RcBoxesState m_state;
        }

        public override EType OpType { get { return EType.Cl2Rc_TryEndOpenBox; } }
    }
}
