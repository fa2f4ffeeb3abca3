namespace MMO.Common
{
    // Return code of an operation response (Photon's short OperationResponse.ReturnCode)
    public enum ReturnCode : short
    {
        Success = 0,
        UPGRADE_REQEST_STATUS = 1,
        // the server has no handler for the operation, or its handler failed
        Failed = -1,
    }
}
