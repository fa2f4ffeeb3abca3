/*
 * Cl2Rc_FindFriend sends a name string and receives a dictionary holding one name string per
 * integer id.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_FindFriend : BaseOperation
    {
        public class Request : OperationData
        {
            public string m_name;
        }

        public class Response : OperationData
        {
            public Dictionary<int, string> m_arNames;
        }

        public override EType OpType { get { return EType.Cl2Rc_FindFriend; } }
    }
}
