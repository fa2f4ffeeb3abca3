using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class Cl2Rc_GetGameServersList : BaseOperation
    {
        // Request - получить список игровых серверов
        public class Request : OperationData
        {
           
        }

        // Response - получить список игровых серверов
        public class Response : OperationData
        {
            /// <summary>
            /// A string-to-string map with unique keys. Cl2Rc_UpdateGameServersInfo sends a
            /// string-to-int map instead.
            /// </summary>
            public Dictionary<string, string> m_servers;
        }

        public override EType OpType { get { return EType.Cl2Rc_GetGameServersList; } }
    }
}
