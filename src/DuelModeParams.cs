/*
 * Carries a duel's state into DuelModeForm: view mode, whether to settle, difficulty index, both
 * sides' per-question marks, round number and both players.
 */
namespace MyGame
{
    public class DuelModeParams
    {
        public bool IsNormal { get; set; }
        public bool IsSettlement { get; set; }
        public int DifficultyChoiceID { get; set; }
        public int[] PlayerCorrects { get; set; }
        public int[] OpponentCorrects { get; set; }
        public int Round { get; set; }
        public PlayerInfo PlayerInfo { get; set; }
        public PlayerInfo OpponentInfo { get; set; }
    }
}
