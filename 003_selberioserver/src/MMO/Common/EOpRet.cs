namespace MMO.Common
{
    // Result of an operation handler, handed to the operation's callback
    public enum EOpRet
    {
        /// <summary>
        /// The values are explicit, so that adding members does not move them.
        /// </summary>
        Success = 0,
        // the operation did not reach its handler (refused by the server)
        Failed = 2,
    }
}
