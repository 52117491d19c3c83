/*
 * A group's members, each an account id with a ready flag.
 */
namespace MMO.Client.Unity.Reseption
{
    public class Group
    {
        public class MemberInfo
        {
            public int accountId;
            public bool ready;
        }

        public MemberInfo[] Members;
    }
}
