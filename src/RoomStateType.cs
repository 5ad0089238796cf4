namespace MyGame
{
    /// <summary>
    /// State of a room: the player's turn, waiting for the opponent, or closed.
    /// </summary>
    public enum RoomStateType
    {
        None = 0,
        UnderWay,
        WaitingCompetr,
        CloseRoom
    }
}
