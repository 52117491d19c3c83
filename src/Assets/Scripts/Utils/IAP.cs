/*
 * Connects store purchases to the game server. Start initializes the store and OnStoreInitialized
 * records the outcome and raises onInitComplite. A product the store reports as bought, or any
 * product still pending, goes to Deliver, which sends a BuyGolds request; only an eOk reply
 * confirms the product with the store, while onOperationComplete fires on every reply.
 */
using System;
using Billing;
using MMO.Common;
using MMO.Client.Unity.Operations;
using Reseption;
using SA.Common.Pattern;

namespace Utils
{
    public class IAP : Singleton<IAP>
    {
        public readonly string STARTER_PACK = "starter_pack";
        public readonly string FREEDOM_PACK = "freedom_pack";
        public readonly string GOLDS_PACK = "golds_pack";

        public bool Inited { get; private set; }

        public event Action<bool> onInitComplite;
        public event Action<IOperationHandler> onOperationComplete;

        void Start()
        {
            Store.Instance.Initialize(OnStoreInitialized);
        }

        void OnStoreInitialized(bool bSuccess)
        {
            Inited = bSuccess;
            if (onInitComplite != null)
                onInitComplite(bSuccess);
        }

        public bool IsInitialized()
        {
            return Inited;
        }

        public string GetPrice(string productId)
        {
            return Store.Instance.GetPrice(productId);
        }

        public void TryBuy(string productId)
        {
            if (Store.Instance.Purchase(productId))
                Deliver(productId);
        }

        public void CompliteAllPurchase()
        {
            // Loops over a copy, so changes to Pending made while delivering do not disturb the
            // enumeration.
            foreach (string productId in Store.Instance.Pending.ToArray())
            {
                Deliver(productId);
            }
        }

        void Deliver(string productId)
        {
            // The request completes synchronously, so confirmation and the event happen before
            // Deliver returns.
            Cl2Sv_BuyGolds.SendRequest(RcClient.Instance.Rc, productId, (handler, ret) =>
            {
                if (ret == EOpRet.eOk)
                    Store.Instance.Confirm(productId);
                if (onOperationComplete != null)
                    onOperationComplete(handler);
            });
        }
    }
}
