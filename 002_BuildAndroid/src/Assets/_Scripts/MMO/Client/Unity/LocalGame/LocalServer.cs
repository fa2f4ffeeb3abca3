/*
 * Answers client requests locally during a local game: the constructor registers the local
 * operations for either the reception side or the game side, and InvokeOp dispatches a request to
 * the matching one by its custom op code.
 */
using System.Collections.Generic;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.LocalGame
{
    // The server side of the local game: runs the local handler of each operation the client sends
    public class LocalServer
    {
        private Dictionary<EType, BaseOperation> m_operations = new Dictionary<EType, BaseOperation>();

        public LocalServer(PeerLocalServer peer, bool bToRc)
        {
            if (bToRc)
            {
                Add(new RC.Login(peer));
                Add(new RC.Cl2Sv_BuyGolds(peer));
            }
            else
            {
                Add(new SV.EnterToWorld(peer));
                Add(new SV.TryPickUp(peer));
            }
        }

        private void Add(BaseOperation operation)
        {
            // Dictionary.Add throws if two operations share an OpType.
            m_operations.Add(operation.OpType, operation);
        }

        public Dictionary<byte, object> InvokeOp(LocalOperationData lod, out ReturnCode code)
        {
            BaseOperation operation;
            if (!m_operations.TryGetValue((EType)lod.m_customOpCode, out operation))
            {
                code = ReturnCode.Failed;
                return new Dictionary<byte, object>();
            }

            // A fresh handler is made for each call, so no state carries over between requests;
            // its response is returned even when Start failed.
            IOperationHandler handler = operation.CreateHandler();
            code = handler.Start(lod.m_customOpParameters) == EOpRet.Success ? ReturnCode.Success : ReturnCode.Failed;
            return handler.GetResponse().To();
        }
    }
}
