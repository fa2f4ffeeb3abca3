namespace MMO.Common
{
    // State of an item in the game world (ItemSubscribed's replication, ItemChangeState)
    public enum EItemStates : byte
    {
        /// <summary>
        /// These values are sent as a byte, with Alive as 0 and Dead as 1. Reordering them changes
        /// what is sent.
        /// </summary>
        Alive,
        Dead,
    }

    // Names of the item properties the game server replicates
    public static class ItemPropertiesName
    {
        /// <summary>
        /// These strings are property keys shared by client and server. Changing one breaks
        /// matching on the other side.
        /// </summary>
        public const string Name = "name";
        public const string Xp = "xp";
        public const string ServerAi = "ai";
    }
}
