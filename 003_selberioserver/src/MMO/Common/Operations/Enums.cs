namespace MMO.Common.Operations
{
    // Answer of the reception server to Login
    public enum ELoginType : byte
    {
        LoginType_Base,
        LoginType_WaitQueue,
        LoginType_BadVersion,
    }

    // Cl2Sv_ChangeWeaponState.Request.m_state, ItemWeaponChangeState.m_state
    public enum EWeaponState : byte
    {
        Idle,
        Reload,
        Fire,
    }

    // ItemReplicationSnapshot.m_state of an avatar
    public enum EAvatarState : byte
    {
        Idle,
    }

    // Cl2Rc_ChatMessage.Request.m_type, Rc2Cl_ChatMessage.m_messageType
    public enum EChatMessageType : byte
    {
        CMG_NONE,
        CMG_PERSONAL,
    }

    // Cl2Rc_ChatState.Request.m_state
    public enum EChatSatet : byte
    {
        LEAVE,
        NEW_MESSAGES,
    }

    // Cl2Rc_GroupAction.Request.m_action
    public enum EGroupAction : byte
    {
        ACTION_READY,
        ACTION_NOT_READY,
        ACTION_RUN,
        EG_LEAVE,
    }

    // Cl2Rc_TrySaveLoadAcc: the account the game is linked to
    public enum EAccSynchType : byte
    {
        GOOGLE,
    }

    // Cl2Sv_CheatsDetected.Request.m_cheatType
    public enum ECheatType : byte
    {
    }

    // State of the four box slots of an account
    [System.Serializable]
    public class RcBoxesState
    {
        public int m_boxId1;
        public int m_boxId2;
        public int m_boxId3;
        public int m_boxId4;
        public int m_openingIndex;
        public int m_timeToEndOpening;
    }
}
