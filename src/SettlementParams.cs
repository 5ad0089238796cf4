/*
 * Holds the room data and four button callbacks that SettlementForm copies when it opens; any
 * callback may be null.
 */
using GameFramework;

namespace MyGame
{
    public class SettlementParams
    {
        public RoomData RoomData{ get; set; }
    
        public GameFrameworkAction OnClickShare { get; set; }
        public GameFrameworkAction OnClickStart { get; set; }
        public GameFrameworkAction OnClickClose { get; set; }
        public GameFrameworkAction OnClickAgainGame { get; set; }
    }
}
