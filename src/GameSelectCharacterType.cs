namespace MyGame
{
    /// <summary>
    /// The classic-mode character pick pending in a room: none, choose a character, or steal one
    /// from the opponent.
    /// </summary>
    public enum GameSelectCharacterType
    {
        None = 0,
        ChooseCharacter,
        StealCharacter
    }
}
