/*
 * Holds a headwear id and its icon path, set only through the constructor or subclasses.
 */
namespace MyGame
{
    public class HeadwearData
    {
        public int ID { get; protected set; }
        public string Path { get; protected set; }

        public HeadwearData(int id, string path)
        {
            ID = id;
            Path = path;
        }
    }
}
