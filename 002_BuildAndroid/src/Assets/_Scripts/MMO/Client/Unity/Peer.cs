/*
 * Wraps a Photon peer with an OperationManager that tracks the requests in flight. An operation
 * type must be registered before RequestOperation will send it; each sent request is queued under
 * its type, and when a response arrives OnOperationResponsed takes the oldest queued request of
 * that type, runs its handler and calls its finish callback.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity
{
    // Photon peer of the client, to the reception server (bToRc) or to a game server
    public class Peer : PhotonPeer
    {
        public OperationManager OpManager { get; private set; }

        public Peer(IPhotonPeerListener listener, ConnectionProtocol protocolType, bool bToRc)
            : base(listener, protocolType)
        {
            OpManager = new OperationManager(this);
        }
    }

    // Sends the registered operations and hands each response to the handler that waits for it
    public class OperationManager
    {
        private Peer                                                m_peer;
        private Dictionary<EType, BaseOperation>                    m_operations = new Dictionary<EType, BaseOperation>();
        private Dictionary<EType, Queue<ActiveOperationData>>       m_active = new Dictionary<EType, Queue<ActiveOperationData>>();

        public OperationManager(Peer peer)
        {
            m_peer = peer;
        }

        public void Register(BaseOperation operation)
        {
            m_operations[operation.OpType] = operation;
        }

        public bool RequestOperation(EType eType, IOperationHandler handler, Action<IOperationHandler, EOpRet> finishCallback, bool bReliable)
        {
            // False means nothing was sent and no callback will come: either the type is not
            // registered or OpCustom refused the send.
            if (!m_operations.ContainsKey(eType))
                return false;

            if (!m_peer.OpCustom((byte)eType, handler.GetRequest().To(), bReliable))
                return false;

            // Queued only after the peer accepted the send, so every queue entry stands for a
            // request actually sent.
            Queue<ActiveOperationData> active;
            if (!m_active.TryGetValue(eType, out active))
            {
                active = new Queue<ActiveOperationData>();
                m_active.Add(eType, active);
            }

            ActiveOperationData data;
            data.m_handler = handler;
            data.m_finishCallback = finishCallback;
            active.Enqueue(data);
            return true;
        }

        public void OnOperationResponsed(EType eType, Dictionary<byte, object> arData, ReturnCode code)
        {
            Queue<ActiveOperationData> active;
            if (!m_active.TryGetValue(eType, out active) || active.Count == 0)
            {
                Debug.LogError("Response to an operation that was not requested: " + eType.ToString());
                return;
            }

            // First in, first out: responses of one type are matched to requests in the order they
            // were sent, so they must come back in that order.
            ActiveOperationData data = active.Dequeue();
            EOpRet ret;
            if (code == ReturnCode.Success)
            {
                ret = data.m_handler.Start(arData);
            }
            else
            {
                // On a failed return code the response data is not parsed; the handler only gets
                // the code, and the callback gets Failed.
                data.m_handler.OnFauled(code);
                ret = EOpRet.Failed;
            }

            if (data.m_finishCallback != null)
                data.m_finishCallback(data.m_handler, ret);
        }
    }
}
