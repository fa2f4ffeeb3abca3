/*
 * SalesInfo is a serializable set of ten boolean flags, one per prefix (small, medium, big, big2,
 * ultra) for each of the x15 and x20 suffixes.
 */
namespace MMO.Common.Operations
{
    [System.Serializable]
    public class SalesInfo
    {
        public bool small_x15;
        public bool small_x20;
        public bool medium_x15;
        public bool medium_x20;
        public bool big_x15;
        public bool big_x20;
        public bool big2_x15;
        public bool big2_x20;
        public bool ultra_x15;
        public bool ultra_x20;
    }
}
