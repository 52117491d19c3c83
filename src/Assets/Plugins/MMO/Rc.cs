/*
 * Process-wide client account state. Login binds the server, clears group and unread chat, then
 * copies the account that server.Login returns into public fields; TryBanChat and the request
 * wrappers go through Server, which stays null until Login runs. OnGroupStateChanged relays group
 * state to any OnChangeGroupState subscribers and does nothing when there are none.
 */
using System;
using System.Collections.Generic;
using MMO.Common.NetData;
using MMO.Server;
using UnityEngine;

namespace MMO.Client.Unity.Reseption
{
    public class Rc
    {
        public static readonly Rc Instance = new Rc();

        public GameServer Server { get; private set; }
        public string UserName;
        public int AccountId;
        public int Xp;
        public int Golds;
        public int SelectedVechicleId;
        public int AccountCreateSecondsTime;
        public float LoginTime;
        public List<user_vehicle> Items;
        public List<string> SalesInfo;
        public Group Group;
        public List<Rc2Cl_ChatMessage> NotReadedMessages = new List<Rc2Cl_ChatMessage>();

        public event Action<Rc2Cl_ChangeGroupState> OnChangeGroupState;

        public void Login(GameServer server, string userName)
        {
            Server = server;
            Group = null;
            NotReadedMessages.Clear();
            GameServer.Account account = server.Login(this, userName);
            UserName = account.m_name;
            AccountId = account.m_id;
            Xp = account.m_xp;
            Golds = account.m_golds;
            SelectedVechicleId = account.m_iSelectedVehicleId;
            // Account age in whole seconds at login: created 90.7 s ago gives 90, as the cast
            // truncates.
            AccountCreateSecondsTime = (int)(DateTime.UtcNow - account.m_created).TotalSeconds;
            Items = new List<user_vehicle>(account.m_items);
            // No sales gives null, not an empty list, so readers must check for null.
            SalesInfo = account.m_sales.Count == 0 ? null : new List<string>(account.m_sales);
            LoginTime = Time.time;
        }

        public void TryBanChat(int channelId, string userName, string message, int hours, int accountId)
        {
            Server.BanChat(channelId, userName, message, hours, accountId);
        }

        public void OnGroupStateChanged(Rc2Cl_ChangeGroupState data)
        {
            if (OnChangeGroupState != null)
                OnChangeGroupState(data);
        }
    }
}
