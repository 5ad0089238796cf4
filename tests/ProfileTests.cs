/*
 * Checks the profile side of the main game menu: the player form with its achievement list, the
 * other and setting forms reached from it, renaming, sound settings and the coins that
 * achievements pay. Each test builds a GameRun on a fresh data path. Tests that check persistence
 * quit and then build a second GameRun on the same path. The achievement test edits the save with
 * regular expressions so that one right answer wins a room, and shares the winning steps through
 * WinRoom. AssertSettingsChanged holds the expected sound values, which are checked both on
 * reopening and after a restart.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class ProfileTests : GameTest
    {
        /// <summary>
        /// Path of the achievement rows inside PlayerForm; tests add an index and a child name, so
        /// Rows + "[0]/m_Progress" is the first row's progress text.
        /// </summary>
        private const string Rows = "m_AchievementContent/m_AchievementItemTmp";

        [Fact]
        public void PlayerTabOpensThePlayerFormWhoseOtherAndSettingFormsCloseWithIt()
        {
            GameRun run = new GameRun(NewDataPath());
            run.Do("click MainGameMenuForm/m_SettingBtn");
            Assert.Contains("[analytics] Brain Crack Personal_Show", run.Screen);
            string name = run.Shown("PlayerForm", "m_PlayerName");
            Assert.Equal("Lv. 1", run.Shown("PlayerForm", "m_PlayerLevel"));
            // One row per achievement, none reached yet.
            Assert.Equal("First Victory", run.Shown("PlayerForm", Rows + "[0]/m_AchievementName"));
            Assert.Equal("0 %", run.Shown("PlayerForm", Rows + "[0]/m_Progress"));
            Assert.Equal("Regular Player", run.Shown("PlayerForm", Rows + "[10]/m_AchievementName"));
            // Row [11] has no name, so the list holds exactly 11 rows, indices 0 to 10.
            Assert.Null(run.Shown("PlayerForm", Rows + "[11]/m_AchievementName"));

            run.Do("click PlayerForm/m_OtherBtn");
            Assert.Equal(name, run.Shown("OtherForm", "m_PlayerName"));
            Assert.Equal("Lv. 1", run.Shown("OtherForm", "m_PlayerLevel"));
            // Its profile button leads back to the one PlayerForm.
            run.Do("click OtherForm/m_BrowsePersonalProfileBtn");
            // Counting the form header on Screen counts the open PlayerForms; exactly one means
            // the button went back to the form already open rather than opening a second one.
            Assert.Single(Regex.Matches(run.Screen, "== PlayerForm"));
            Assert.False(run.IsOpen("OtherForm"));

            // SettingForm, opened from OtherForm, closes with it when the tab changes.
            run.Do("click PlayerForm/m_OtherBtn", "click OtherForm/m_SettingBtn", "click MainGameMenuForm/m_MainBtn");
            Assert.False(run.IsOpen("PlayerForm"));
            Assert.False(run.IsOpen("OtherForm"));
            Assert.False(run.IsOpen("SettingForm"));
            run.Do("click MainGameMenuForm/m_SettingBtn");
            // Reopened after the tab change, the player form still shows the same generated name.
            Assert.Equal(name, run.Shown("PlayerForm", "m_PlayerName"));
        }

        [Fact]
        public void RenameNeedsANewNonEmptyNameOrIsClosedAndIsShownAndKeptAfterRestart()
        {
            string data = NewDataPath();
            GameRun run = new GameRun(data);
            run.Do("click MainGameMenuForm/m_SettingBtn", "click PlayerForm/m_EditNameBtn");
            string name = run.Shown("PlayerForm", "m_PlayerName");
            // The input starts with the current name in quotes, and confirm starts disabled
            // because the name has not changed.
            Assert.Equal("\"" + name + "\"", run.Shown("EditNameForm", "m_EditNameInput"));
            Assert.Equal("(disabled)", run.Shown("EditNameForm", "m_EditNameConfirmBtn"));
            // Typing nothing empties the input; confirm stays disabled, and clicking it leaves the
            // name as it was.
            run.Do("type EditNameForm/m_EditNameInput", "click EditNameForm/m_EditNameConfirmBtn");
            Assert.Equal("(disabled)", run.Shown("EditNameForm", "m_EditNameConfirmBtn"));
            Assert.Equal(name, run.Shown("PlayerForm", "m_PlayerName"));
            run.Do("type EditNameForm/m_EditNameInput Quiz Master");
            // A null here means the confirm button is enabled, since only the disabled state is
            // shown as text.
            Assert.Null(run.Shown("EditNameForm", "m_EditNameConfirmBtn"));
            // Typing the current name back disables confirm again, so only a different, non-empty
            // name can be confirmed.
            run.Do("type EditNameForm/m_EditNameInput " + name);
            Assert.Equal("(disabled)", run.Shown("EditNameForm", "m_EditNameConfirmBtn"));
            // The close button leaves without renaming.
            run.Do("type EditNameForm/m_EditNameInput Quiz Master", "click EditNameForm/m_CloseBtn");
            Assert.False(run.IsOpen("EditNameForm"));
            Assert.Equal(name, run.Shown("PlayerForm", "m_PlayerName"));

            run.Do("click PlayerForm/m_EditNameBtn", "type EditNameForm/m_EditNameInput Quiz Master", "click EditNameForm/m_EditNameConfirmBtn");
            Assert.False(run.IsOpen("EditNameForm"));
            Assert.Equal("Quiz Master", run.Shown("PlayerForm", "m_PlayerName"));
            run.Do("quit");

            // The rename was saved at quit, so a new run on the same data path shows it.
            run = new GameRun(data);
            run.Do("click MainGameMenuForm/m_SettingBtn");
            Assert.Equal("Quiz Master", run.Shown("PlayerForm", "m_PlayerName"));
        }

        [Fact]
        public void SoundSettingsAreShownAgainWhenReopenedAndAfterRestart()
        {
            string data = NewDataPath();
            GameRun run = new GameRun(data);
            run.Do("click MainGameMenuForm/m_SettingBtn", "click PlayerForm/m_OtherBtn", "click OtherForm/m_SettingBtn");
            // Defaults on a new save: music is on at volume 1.
            Assert.Equal("[x]", run.Shown("SettingForm", "m_music"));
            Assert.Equal("1", run.Shown("SettingForm", "m_musicVolume"));
            // This turns music and UI sound off and moves three sliders; sound itself stays on at
            // its new volume of 0.4.
            run.Do("click SettingForm/m_music", "type SettingForm/m_musicVolume 0.7", "type SettingForm/m_soundVolume 0.4",
                "click SettingForm/m_soundUI", "type SettingForm/m_soundUIVolume 0.25", "click SettingForm/m_backBtn");
            Assert.False(run.IsOpen("SettingForm"));
            // Reopening the setting form must show the values just set, not the defaults.
            run.Do("click OtherForm/m_SettingBtn");
            AssertSettingsChanged(run);
            run.Do("quit");

            run = new GameRun(data);
            run.Do("click MainGameMenuForm/m_SettingBtn", "click PlayerForm/m_OtherBtn", "click OtherForm/m_SettingBtn");
            AssertSettingsChanged(run);
        }

        [Fact]
        public void WinsPayEachReachedAchievementOnceAndTheStreakCountsTheFirstWin()
        {
            string data = NewDataPath();
            GameRun run = new GameRun(data);
            // Entering classic mode twice and backing out each time leaves rooms 0 and 1 in the
            // save for the edits below; quit writes that save.
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn", "click ClassicModeForm/m_BackBtn",
                "click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn", "click ClassicModeForm/m_BackBtn", "quit");
            // Both rooms one right answer from a win: five characters held, a full crown, the
            // sixth character chosen.
            GameRun.EditSave(data, "Answer.SavaRoomList", @"(PlayerCollect\W+)0,0,0,0,0", "${1}1,1,1,1,1");
            GameRun.EditSave(data, "Answer.SavaRoomList", @"(ClassicModeCurStarNum\W+)0", "${1}3");
            GameRun.EditSave(data, "Answer.SavaRoomList", @"(GameSelectCharacterType\W+)None", "${1}ChooseCharacter");
            run = new GameRun(data);

            // In room 0, WinRoom's single right answer finishes the match at 6-0.
            WinRoom(run, 0);
            run.Do("click MainGameMenuForm/m_SettingBtn");
            // Done: the coloured icon and no progress.
            Assert.Equal("<MainUI/Achievement/ach01.png>", run.Shown("PlayerForm", Rows + "[0]/m_IconFrame/m_Icon"));
            Assert.Null(run.Shown("PlayerForm", Rows + "[0]/m_Progress"));
            Assert.Equal("<MainUI/Achievement/ach11.png>", run.Shown("PlayerForm", Rows + "[10]/m_IconFrame/m_Icon"));
            // On a Roll (2 wins in a row): the first win is a streak of one; so is the first right
            // answer for Sharp Mind (3 in a row).
            Assert.Equal("50 %", run.Shown("PlayerForm", Rows + "[1]/m_Progress"));
            Assert.Equal("33 %", run.Shown("PlayerForm", Rows + "[3]/m_Progress"));

            run.Do("click MainGameMenuForm/m_MainBtn");
            WinRoom(run, 1);
            // First Victory (100) and Regular Player (200) once, then On a Roll (150).
            Assert.Equal("450", run.Shown("MainMenuForm", "m_CoinText"));
            run.Do("click MainGameMenuForm/m_SettingBtn");
            Assert.Equal("<MainUI/Achievement/ach02.png>", run.Shown("PlayerForm", Rows + "[1]/m_IconFrame/m_Icon"));
            Assert.Null(run.Shown("PlayerForm", Rows + "[1]/m_Progress"));
        }

        /// <summary>
        /// Enters the given room from the main menu, answers once correctly and closes the
        /// settlement. It relies on the save edits above, which make a single right answer end the
        /// match at 6-0.
        /// </summary>
        private static void WinRoom(GameRun run, int room)
        {
            run.Do("click MainMenuForm/m_YourNodeData/m_Root/Room - " + room, "click ClassicModeForm/m_SelectEnterGameBtn");
            run.Answer(true);
            Assert.Equal("6-0", run.Shown("SettlementForm", "m_ClassicScore"));
            run.Do("click SettlementForm/m_ClassicCloseBtn");
        }

        /// <summary>
        /// These are the values set in SoundSettingsAreShownAgainWhenReopenedAndAfterRestart,
        /// checked once on reopening and once after the restart.
        /// </summary>
        private static void AssertSettingsChanged(GameRun run)
        {
            Assert.Equal("[ ]", run.Shown("SettingForm", "m_music"));
            Assert.Equal("0.7", run.Shown("SettingForm", "m_musicVolume"));
            Assert.Equal("[x]", run.Shown("SettingForm", "m_sound"));
            Assert.Equal("0.4", run.Shown("SettingForm", "m_soundVolume"));
            Assert.Equal("[ ]", run.Shown("SettingForm", "m_soundUI"));
            Assert.Equal("0.25", run.Shown("SettingForm", "m_soundUIVolume"));
        }
    }
}
