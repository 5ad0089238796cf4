using GameFramework;
using GameFramework.Procedure;

namespace MyGame
{
    /// <summary>
    /// Entrance procedure. It registers the JSON helper, loads the data tables and the
    /// dictionary, restores the sound settings and the game's saved data, then changes to
    /// ProcedureMenu.
    /// </summary>
    public class ProcedureLaunch : ProcedureBase
    {
        private static readonly string[] SoundGroupNames = new string[] { "Music", "Sound", "UISound" };

        public override bool UseNativeDialog
        {
            get
            {
                return false;
            }
        }

        public override bool m_EnterNextProcedure
        {
            get;
            set;
        }

        protected override void OnInit(IProcedureManager procedureOwner)
        {
            base.OnInit(procedureOwner);

            Utility.Json.SetJsonHelper(new LitJsonHelper());
        }

        protected override void OnEnter(IProcedureManager procedureOwner)
        {
            base.OnEnter(procedureOwner);

            GameEntry.DataTable.LoadDataTable<DRQuestionQueue>("QuestionQueue");
            GameEntry.DataTable.LoadDataTable<DRCollectCard>("CollectCard");
            GameEntry.DataTable.LoadDataTable<DRGoods>("Goods");
            GameEntry.DataTable.LoadDataTable<DRAchievement>("Achievement");
            GameEntry.DataTable.LoadDataTable<DRPlayerName>("PlayerName");
            GameEntry.DataTable.LoadDataTable<DRUIForm>("UIForm");
            GameEntry.DataTable.LoadDataTable<DRUISound>("UISound");
            GameEntry.Localization.LoadDictionary("Default");

            // Mute and volume are stored by SoundExtension; groups never set stay audible at full
            // volume.
            foreach (string soundGroupName in SoundGroupNames)
            {
                GameEntry.Sound.Mute(soundGroupName, GameEntry.Setting.GetBool(string.Format("Setting.{0}Muted", soundGroupName), false));
                GameEntry.Sound.SetVolume(soundGroupName, GameEntry.Setting.GetFloat(string.Format("Setting.{0}Volume", soundGroupName), 1f));
            }

            // Needs the CollectCard, Goods and PlayerName tables loaded above.
            GameEntry.GM.InitData();

            ChangeState<ProcedureMenu>(procedureOwner);
        }
    }
}
