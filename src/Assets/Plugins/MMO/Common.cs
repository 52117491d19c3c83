/*
 * Turns a response into a result code: OperationHandler.Complete stores the response, then calls
 * the callback with itself and eOk when m_bSuccess is true, eFailed otherwise.
 */
using System;

namespace MMO.Common
{
    public interface IOperationHandler
    {
    }

    public enum EOpRet
    {
        eOk,
        eFailed
    }

    public enum EGroupState
    {
        eGathering,
        eStartGame
    }

    public class OperationResponse
    {
        public bool m_bSuccess;
    }

    public class OperationHandler<T> : IOperationHandler where T : OperationResponse
    {
        public T Response;

        public void Complete(T response, Action<IOperationHandler, EOpRet> callback)
        {
            Response = response;
            // A null response throws here, before the callback runs.
            callback(this, response.m_bSuccess ? EOpRet.eOk : EOpRet.eFailed);
        }
    }
}

namespace MMO.Common.Operations
{
    public enum EGroupAction
    {
        eReady,
        eNotReady,
        eStartGame
    }
}
