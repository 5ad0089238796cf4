/*
 * IsNormal picks the intro view; RoomData supplies the settlement counts.
 */
namespace MyGame
{
    public class MarathonParams
    {
        public bool IsNormal { get; set; }
        public RoomData RoomData { get; set; }
    }
}
