using MMO.Common.NetData;

namespace MMO.Client.Unity.Reseption
{
    public class FriendInfo
    {
        public int id;
        public string name;
        public bool online;
    }
}
