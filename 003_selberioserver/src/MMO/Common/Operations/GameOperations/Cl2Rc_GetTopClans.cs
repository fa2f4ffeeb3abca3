/*
 * Cl2Rc_GetTopClans takes an empty request and returns a list of CashItem entries. Each entry is a
 * serializable record with a clan id, name, member count and score.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_GetTopClans : BaseOperation
    {
        [System.Serializable]
        public class CashItem
        {
            public int m_id;
            public string m_name;
            public int m_members;
            public int m_score;
        }

        public class Request : OperationData
        {
            
        }

        public class Response : OperationData
        {
            public List<CashItem> m_clans;
        }

        public override EType OpType { get { return EType.Cl2Rc_GetTopClans; } }
    }
}
