namespace MyGame
{
    /// <summary>
    /// Game mode of a room.
    /// </summary>
    public enum GameModeType
    {
        ClassicMode = 0,
        ChallengeMode,
        MarathonMode,
        DuelMode
    }
}
