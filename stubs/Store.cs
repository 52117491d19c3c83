// Stand-in for the platform billing store: no payments here; every purchase is unpaid unless a test calls PayNext.
using System;
using System.Collections.Generic;

namespace Billing
{
    public class Store : SA.Common.Pattern.Singleton<Store>
    {
        Dictionary<string, string> m_prices = new Dictionary<string, string> { { "starter_pack", "$1.99" }, { "freedom_pack", "$4.99" }, { "golds_pack", "$0.99" } };
        bool m_bPayNext;

        public List<string> Pending = new List<string>();

        public void Initialize(Action<bool> onInitialized)
        {
            onInitialized(true);
        }

        public string GetPrice(string productId)
        {
            return m_prices[productId];
        }

        public void PayNext()
        {
            m_bPayNext = true;
        }

        public bool Purchase(string productId)
        {
            if (!m_bPayNext)
                return false;
            m_bPayNext = false;
            Pending.Add(productId);
            return true;
        }

        public void Confirm(string productId)
        {
            Pending.Remove(productId);
        }
    }
}
