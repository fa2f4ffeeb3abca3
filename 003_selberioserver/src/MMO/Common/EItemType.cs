namespace MMO.Common
{
    // Type of an item in the game world
    public enum EItemType : byte
    {
        /// <summary>
        /// Sent as a byte in requests such as LookToPoint and TryAttack, with Avatar as 0.
        /// Reordering changes what is sent.
        /// </summary>
        Avatar,
        Bullet,
        Static,
    }
}
