namespace MyGame
{
    /// <summary>
    /// Marks a class that converts itself to and from a JSON dictionary (ToJson, fromDict).
    /// Nothing calls through the interface.
    /// </summary>
    public interface IDictable
    {
    }
}
