namespace Rules
{
    // The game rules' events (SceneObjectEvent of the rules); UPDATE_TIMER carries "timer" (seconds left),
    // UPDATE_SCORES "score1" and "score2" (the teams' scores)
    public enum GameRulerEvents
    {
        UPDATE_TIMER,
        UPDATE_SCORES,
    }
}
