using MMO.Common.NetData;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Reseption
{
    public class GameServerInfo
    {
        public string name;
        public string connectionString;
        public int ping;
    }
}
