using MMO.Common.NetData;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Reseption
{
    /// <summary>
    /// Plain data holder; the fields are not validated.
    /// </summary>
    public class SalesInfo
    {
        public string token;
        public int vehicleId;
    }
}
