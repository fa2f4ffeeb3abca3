namespace UI
{
    // The page of the garage screen that shows
    public enum EGarageScreenState
    {
        /// <summary>
        /// Values count from zero in declaration order, so reordering changes any stored or
        /// compared number.
        /// </summary>
        eMAIN,
        eGARAGE,
        eCASTOMIZE,
    }

    // The start buttons the garage shows: start alone or as the group's leader, ready or not ready in a
    // group, or none while the leader waits for the members
    public enum StartButtonsState
    {
        START,
        READY,
        NOT_READY,
        MEMBERS_NOT_READY,
    }
}
