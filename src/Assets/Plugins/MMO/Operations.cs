/*
 * Client requests, each sent as a direct synchronous call on rc.Server: the returned response goes
 * into a new Handler whose Complete runs the callback before SendRequest returns. Rewarded ads
 * take two calls, a start whose response carries m_token and a finish that sends a token back.
 * Group actions return nothing and take no callback.
 */
using System;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Operations
{
    public static class Cl2Rc_StartRevardedAds
    {
        public class Response : OperationResponse
        {
            public string m_token;
        }

        public class Handler : OperationHandler<Response>
        {
        }

        public static void SendRequest(Rc rc, Action<IOperationHandler, EOpRet> callback)
        {
            new Handler().Complete(rc.Server.StartRevardedAds(rc.AccountId), callback);
        }
    }

    public static class Cl2Rc_FinishRevardedAds
    {
        public class Response : OperationResponse
        {
            public int m_iGolds;
        }

        public class Handler : OperationHandler<Response>
        {
        }

        public static void SendRequest(Rc rc, string token, Action<IOperationHandler, EOpRet> callback)
        {
            new Handler().Complete(rc.Server.FinishRevardedAds(rc.AccountId, token), callback);
        }
    }

    public static class Cl2Rc_GroupAction
    {
        public static void SendRequest(Rc rc, EGroupAction action)
        {
            rc.Server.GroupAction(rc.AccountId, action);
        }
    }

    public static class Cl2Sv_BuyGolds
    {
        public class Response : OperationResponse
        {
            public int m_iVehicleId;
            public int m_iAccountGolds;
        }

        public class Handler : OperationHandler<Response>
        {
        }

        public static void SendRequest(Rc rc, string productId, Action<IOperationHandler, EOpRet> callback)
        {
            Response response = rc.Server.BuyGolds(rc.AccountId, productId);
            // Copied before Complete so the callback already sees the new balance in rc.Golds; it
            // is copied even when m_bSuccess is false.
            rc.Golds = response.m_iAccountGolds;
            new Handler().Complete(response, callback);
        }
    }
}
