namespace MMO.Common.NetData
{
    // Rc2Cl_ChangeGroupState.m_state
    public enum EGroupStateCommand : byte
    {
        GS_CREATE = 0,
        GS_CLOSE = 1,
        Invitation = 2,
        OutOfGroup = 3,
        AddMember = 4,
        RemoveMember = 5,
        // 6: the group goes to battle, SelectCharacterScreen loads the Lobby
        MemberReady = 7,
        MemberUnready = 8,
        NO_SUCH = 255,
    }
}
