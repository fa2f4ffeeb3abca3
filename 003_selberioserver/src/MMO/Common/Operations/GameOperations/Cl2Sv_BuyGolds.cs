/*
 * Cl2Sv_BuyGolds sends order, transaction and token strings with a golds count. The response
 * reports success, golds and money. It also returns instance and database ids for a helmet and a
 * heal item, plus a heal count.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_BuyGolds : BaseOperation
    {
        public class Request : OperationData
        {
            //other info
            public string m_strOrder;
            public string m_strTransaction;
            public string m_strToken;
            public int m_iGolds;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
            public int m_iGolds;
            public int m_iMoney;

            public int m_helmetInstanceId;
			public int m_helmetDbId;
            public int m_healInstanceId;
			public int m_healDbId;
			public int m_healCount;
        }

        public override EType OpType { get { return EType.Cl2Sv_BuyGolds; } }
    }
}
