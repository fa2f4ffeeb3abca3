using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Common.World.Data;
using MMO.Client.Unity.Core;

namespace MMO.Client.Unity.Reseption
{
    public class SalesInfo
    {
        public string token;
        public int vehicleId;
    }
}
