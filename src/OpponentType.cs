namespace MyGame
{
    /// <summary>
    /// How a room's opponent is chosen.
    /// </summary>
    public enum OpponentType
    {
        Random = 0
    }
}
