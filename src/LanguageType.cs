namespace MyGame
{
    /// <summary>
    /// Language of a room's questions, compared with DRQuestionQueue.Language.
    /// </summary>
    public enum LanguageType
    {
        SimplifiedChinese = 0,
        English,
        Russian,
        Japanese,
        Korean,
        Hindi,
        French,
        German
    }
}
