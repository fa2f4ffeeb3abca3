/*
 * Cl2Rc_TryBuyCustomItem sends a custom item id. It receives a success flag, golds and money
 * values, an item id and the custom item id again.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryBuyCustomItem : BaseOperation
    {
        // Request - try buy
        public class Request : OperationData
        {
            public int m_customItemId;
        }

        // Response -  try buy
        public class Response : OperationData
        {
            public bool m_success;
            public int m_golds;
            public int m_money;
            public int m_itemId;
            public int m_customItemId;
        }

        public override EType OpType { get { return EType.Cl2Rc_TryBuyCustomItem; } }
    }
}
