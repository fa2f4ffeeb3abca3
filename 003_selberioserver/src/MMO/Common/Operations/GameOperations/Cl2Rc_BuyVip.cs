/*
 * Message shapes for Cl2Rc_BuyVip. The request holds four purchase strings: order, transaction,
 * token and store id. The response reports success, golds and money values, and the VIP end time
 * in seconds.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_BuyVip : BaseOperation
    {
        public class Request : OperationData
        {
            //other info
            public string m_order;
            public string m_transaction;
            public string m_token;
            public string m_storeId;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
            public int m_golds;
            public int m_money;
            public int m_vipTimeEndSeconds;
        }

        public override EType OpType { get { return EType.Cl2Rc_BuyVip; } }
    }
}
