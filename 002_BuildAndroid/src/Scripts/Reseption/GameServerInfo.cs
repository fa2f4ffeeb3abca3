/*
 * Plain record of a game server's name, its connection string and its ping value.
 */
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Common.World;
using MMO.Common.World.Rules;

namespace MMO.Client.Unity.Reseption
{
    public class GameServerInfo
    {
        public string name;
        public string connectionString;
        public int ping;
    }
}
