namespace MMO.Common
{
    // Result of an operation handler, handed to the operation's callback
    public enum EOpRet
    {
        Success = 0,
        // the operation did not reach its handler (refused by the server); CreateClanDlg tests it as (EOpRet)2
        Failed = 2,
    }
}
