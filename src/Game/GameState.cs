namespace Game
{
    /// <summary>
    /// State of a level; Play is the default, so a level starts in play.
    /// </summary>
    public enum GameState
    {
        Play,
        Pause,
        End,
        /// <summary>
        /// The same value as Play, under the name GameMenuManager uses.
        /// </summary>
        Game = Play
    }
}
