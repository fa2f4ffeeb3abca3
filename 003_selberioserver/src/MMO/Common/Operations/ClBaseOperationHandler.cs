/*
 * Two concrete handler bases that differ in which side of the exchange they decode.
 * ClBaseOperationHandler takes caller-built request and response objects and replaces only the
 * response from incoming data. SvBaseOperationHandler keeps a peer reference and replaces only the
 * request.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public class ClBaseOperationHandler<T_REQUEST, T_RESPONSE> : BaseOperationHandler<T_REQUEST, T_RESPONSE>
         where T_REQUEST : OperationData, new()
         where T_RESPONSE : OperationData, new()
    {
        public ClBaseOperationHandler(T_REQUEST req, T_RESPONSE resp)
        {
            this.m_request = req;
            this.m_response = resp;
        }
        protected override void ReadPeerData(Dictionary<byte, object> arData)
        {
            m_response = (T_RESPONSE)OperationData.From(typeof(T_RESPONSE), arData);
        }
    }

    public class SvBaseOperationHandler<T_REQUEST, T_RESPONSE, T_PEER> : BaseOperationHandler<T_REQUEST, T_RESPONSE> 
        where T_REQUEST : OperationData, new()
        where T_RESPONSE : OperationData, new()
    {
        protected T_PEER Peer { get; set; }
        public SvBaseOperationHandler(T_PEER peer)
        {
            Peer = peer;
        }
        protected override void ReadPeerData(Dictionary<byte, object> arData)
        {
                // Deserializes using the runtime type of the current request object. That is
                // T_REQUEST unless a subclass stored a derived instance before Start.
                m_request = (T_REQUEST)OperationData.From(m_request.GetType(), arData);
        }
    }
}
