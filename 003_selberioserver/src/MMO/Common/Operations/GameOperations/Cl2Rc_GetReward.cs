/*
 * Cl2Rc_GetReward sends a token string and receives money, gold and xp amounts plus an
 * RcBoxesState value.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_GetReward : BaseOperation
    {
        public class Request : OperationData
        {
            public string m_token;
        }

        public class Response : OperationData
        {
            public int m_money;
            public int m_gold;
            public int m_xp;

            public RcBoxesState m_boxesState;
        }

        public override EType OpType { get { return EType.Cl2Rc_GetReward; } }
    }
}
