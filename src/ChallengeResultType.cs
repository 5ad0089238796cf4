namespace MyGame
{
    /// <summary>
    /// Result of a challenge-mode room.
    /// </summary>
    public enum ChallengeResultType
    {
        Win,
        Lose,
        Draw
    }
}
