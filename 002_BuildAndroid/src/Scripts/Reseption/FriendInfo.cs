/*
 * Plain record of a friend's id, display name and online flag.
 */
using MMO.Common.NetData;
using MMO.Common.World.Rules;

namespace MMO.Client.Unity.Reseption
{
    public class FriendInfo
    {
        public int id;
        public string name;
        public bool online;
    }
}
