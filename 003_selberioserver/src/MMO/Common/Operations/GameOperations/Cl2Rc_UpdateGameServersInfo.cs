/*
 * Cl2Rc_UpdateGameServersInfo sends a dictionary from string keys to integer values and expects
 * nothing back in the response.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_UpdateGameServersInfo : BaseOperation
    {
        public class Request : OperationData
        {
            public Dictionary<string, int> m_serversInfo;
        }

        public class Response : OperationData
        {
            
        }

        public override EType OpType { get { return EType.Cl2Rc_UpdateGameServersInfo; } }
    }
}
