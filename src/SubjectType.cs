namespace MyGame
{
    /// <summary>
    /// Question subject. The values 0..5 index the subject sprites and toggles; Random (6) is the
    /// wheel sector that lets the player choose.
    /// </summary>
    public enum SubjectType
    {
        Geography = 0,
        Science,
        History,
        Sports,
        Art,
        Entertainment,
        Random
    }
}
