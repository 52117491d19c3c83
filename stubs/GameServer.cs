// Stand-in for the game server: keeps accounts, groups, ad tokens and chat bans in memory and answers Rc in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using UI;

namespace MMO.Server
{
    public class GameServer
    {
        public class Account
        {
            public int m_id;
            public string m_name;
            public int m_xp;
            public int m_golds;
            public int m_iSelectedVehicleId = 2;
            public List<user_vehicle> m_items = new List<user_vehicle> { new user_vehicle { vehicle_id = 2 } };
            public DateTime m_created = DateTime.UtcNow;
            public List<string> m_sales = new List<string>();
            public List<Account> m_group;
            public bool m_bReady;
            public string m_adsToken;
            public DateTime m_banEnd;
        }

        const int ADS_GOLDS = 50;
        static Dictionary<string, int[]> s_productVehicleAndGolds = new Dictionary<string, int[]>
        {
            { "starter_pack", new[] { (int)EVehicles.eSU_85, 0 } },
            { "freedom_pack", new[] { (int)EVehicles.eST_I, 0 } },
            { "golds_pack", new[] { 0, 1000 } }
        };

        List<Account> m_accounts = new List<Account>();
        Rc m_client;
        Account m_clientAccount;

        public Account Login(Rc client, string name)
        {
            m_client = client;
            m_clientAccount = Find(name);
            if (m_clientAccount.m_group != null)
                PushGroup(m_clientAccount.m_group);
            return m_clientAccount;
        }

        Account Find(string name)
        {
            Account account = m_accounts.Find(a => a.m_name == name);
            if (account == null)
            {
                account = new Account { m_id = m_accounts.Count + 1, m_name = name };
                m_accounts.Add(account);
            }
            return account;
        }

        public Cl2Rc_StartRevardedAds.Response StartRevardedAds(int accountId)
        {
            string token = Guid.NewGuid().ToString();
            m_accounts[accountId - 1].m_adsToken = token;
            return new Cl2Rc_StartRevardedAds.Response { m_bSuccess = true, m_token = token };
        }

        public Cl2Rc_FinishRevardedAds.Response FinishRevardedAds(int accountId, string token)
        {
            Account account = m_accounts[accountId - 1];
            if (account.m_adsToken == null || token != account.m_adsToken)
                return new Cl2Rc_FinishRevardedAds.Response();
            account.m_adsToken = null;
            account.m_golds += ADS_GOLDS;
            return new Cl2Rc_FinishRevardedAds.Response { m_bSuccess = true, m_iGolds = ADS_GOLDS };
        }

        public Cl2Sv_BuyGolds.Response BuyGolds(int accountId, string productId)
        {
            Account account = m_accounts[accountId - 1];
            int[] product = s_productVehicleAndGolds[productId];
            if (product[0] != 0)
                account.m_items.Add(new user_vehicle { vehicle_id = product[0] });
            account.m_golds += product[1];
            account.m_sales.Add(productId);
            return new Cl2Sv_BuyGolds.Response { m_bSuccess = true, m_iVehicleId = product[0], m_iAccountGolds = account.m_golds };
        }

        public void MakeGroup(params string[] names)
        {
            List<Account> group = names.Select(Find).ToList();
            group.ForEach(a => a.m_group = group);
            PushGroup(group);
        }

        public void GroupAction(int accountId, EGroupAction action)
        {
            Account account = m_accounts[accountId - 1];
            if (action == EGroupAction.eStartGame)
            {
                if (account.m_group.Contains(m_clientAccount))
                    m_client.OnGroupStateChanged(new Rc2Cl_ChangeGroupState { m_state = (int)EGroupState.eStartGame });
                return;
            }
            account.m_bReady = action == EGroupAction.eReady;
            PushGroup(account.m_group);
        }

        void PushGroup(List<Account> group)
        {
            if (group.Contains(m_clientAccount))
                m_client.Group = new Group { Members = group.Select(a => new Group.MemberInfo { accountId = a.m_id, ready = a.m_bReady }).ToArray() };
        }

        public void BanChat(int channelId, string userName, string message, int hours, int accountId)
        {
            m_accounts[accountId - 1].m_banEnd = DateTime.UtcNow.AddHours(hours);
        }

        public void PostChat(int channelId, string authorName, string text)
        {
            Account author = Find(authorName);
            if (author.m_banEnd < DateTime.UtcNow)
                m_client.NotReadedMessages.Add(new Rc2Cl_ChatMessage { m_channelId = channelId, m_accountId = author.m_id, m_userName = author.m_name, m_text = text });
        }
    }
}
