/*
 * Message shapes for group-state changes and chat, plus an owned vehicle whose id is a nullable
 * SqlInt32.
 */
using System.Data.SqlTypes;

namespace MMO.Common.NetData
{
    public class Rc2Cl_ChangeGroupState
    {
        public int m_state;
    }

    public class Rc2Cl_ChatMessage
    {
        public int m_channelId;
        public int m_accountId;
        public string m_userName;
        public string m_text;
    }

    public class user_vehicle
    {
        public SqlInt32 vehicle_id;
    }
}
