/*
 * Generic base for operation handlers. Each handler owns one request object and one response
 * object, both OperationData subclasses that start out empty. The public Start, Update and End
 * methods are thin wrappers around virtual hooks. Start first has the subclass decode the incoming
 * dictionary through ReadPeerData, which may replace either object, and then runs OnStart. By
 * default OnStart and OnUpdate report EOpRet.Success and OnEnd does nothing, so a subclass
 * overrides only the steps it needs.
 */
using System;
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    public abstract class BaseOperationHandler<T_REQUEST, T_RESPONSE> : IOperationHandler, IDisposable
        where T_REQUEST : OperationData, new()
        where T_RESPONSE : OperationData, new()
    {
        //========================================================================================================================
        //========================================================================================================================
        protected T_REQUEST m_request = new T_REQUEST();
        /// <summary>
        /// Both this field and m_request get a fresh empty instance at construction. Request,
        /// Response, GetRequest and GetResponse therefore have an object to return even before
        /// Start runs.
        /// </summary>
        protected T_RESPONSE m_response = new T_RESPONSE();
        //========================================================================================================================
        //========================================================================================================================
        public T_REQUEST Request
        {
            get { return m_request; }
        }
        public T_RESPONSE Response
        {
            get { return m_response; }
        }
        //========================================================================================================================
        //========================================================================================================================
        public virtual EOpRet OnStart() { return EOpRet.Success; }
        public virtual EOpRet OnUpdate() { return EOpRet.Success; }
        public virtual void OnEnd() { }
        public virtual void OnFauled(ReturnCode code) { }
        public virtual void OnWaitResponse() { }
        /// <summary>
        /// Returns whatever object the field holds at call time. After Start, that may be the
        /// object ReadPeerData created, not the one made at construction.
        /// </summary>
        public virtual OperationData GetResponse()
        {
            return m_response;
        }
        public virtual OperationData GetRequest()
        {
            return m_request;
        }
        //========================================================================================================================
        //========================================================================================================================
        protected abstract void ReadPeerData(Dictionary<byte, object> arData);
        //========================================================================================================================
        //========================================================================================================================
        public EOpRet Start(Dictionary<byte, object> arData)
        {
            // Decoding must come before OnStart. In the other order, OnStart would read the empty
            // default object instead of the peer's payload.
            ReadPeerData(arData);
            return OnStart();
        }
        //========================================================================================================================
        //========================================================================================================================
        public EOpRet Update()
        {
            return OnUpdate();
        }
        public void End()
        {
            OnEnd();
        }
        //========================================================================================================================
        //========================================================================================================================
        public void Dispose()
        {

        }
    }
}
