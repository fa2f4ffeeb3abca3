/*
 * Cl2Rc_TryBuyBundle sends order, transaction and token strings with a bundle id. The response
 * echoes the bundle id with a success flag, golds and money values, and an integer-keyed
 * dictionary of SItemInfo.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_TryBuyBundle : BaseOperation
    {
        public class Request : OperationData
        {
            public string m_strOrder;
            public string m_strTransaction;
            public string m_strToken;
            public int m_bundleID;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
            public int m_iGolds;
            public int m_iMoney;
            public int m_bundleID;
            public Dictionary<int, SItemInfo> m_items;
        }

        public override EType OpType { get { return EType.Cl2Rc_TryBuyBundle; } }
    }
}
