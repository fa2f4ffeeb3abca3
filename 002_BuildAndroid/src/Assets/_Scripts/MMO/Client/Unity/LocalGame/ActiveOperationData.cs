/*
 * Pairs an operation handler with the callback that receives it and its result code when it
 * finishes.
 */
using ExitGames.Client.Photon;
using System;
using MMO.Common;

namespace MMO.Client.Unity
{
    public struct ActiveOperationData
    {
        public IOperationHandler m_handler;
        public Action<IOperationHandler, EOpRet> m_finishCallback;
    }
}
