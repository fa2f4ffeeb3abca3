/*
 * Contract of an operation handler: start on keyed data, take a failure's ReturnCode, and give its
 * request and response.
 */
using System.Collections.Generic;
using MMO.Common.Operations;

namespace MMO.Common
{
    public interface IOperationHandler
    {
        EOpRet Start(Dictionary<byte, object> arData);
        void OnFauled(ReturnCode code);
        OperationData GetRequest();
        OperationData GetResponse();
    }
}
