/*
 * Runs the game twice on one data path: the first start shows the main menu with 3 lives and no
 * diamonds or coins and a dotted player name, and the restart shows that same name without
 * /PostName on its screen.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartShowsTheMainMenuAndKeepsTheGeneratedNameAfterRestart()
        {
            string data = NewDataPath();
            GameRun run = new GameRun(data);
            Assert.True(run.IsOpen("MainGameMenuForm"));
            Assert.Equal("3", run.Shown("MainMenuForm", "m_LifeText"));
            Assert.Equal("0", run.Shown("MainMenuForm", "m_DimandText"));
            Assert.Equal("0", run.Shown("MainMenuForm", "m_CoinText"));
            // The name comes from the name table, "Name.Surname", and is posted to the server.
            run.Do("click MainGameMenuForm/m_SettingBtn");
            string name = run.Shown("PlayerForm", "m_PlayerName");
            // Since \w never matches a dot, exactly one dot is allowed: "Ann.Lee" passes,
            // "Ann.Lee.Roe" fails.
            Assert.Matches(@"^\w+\.\w+$", name);
            run.Do("quit");

            // The same data path lets this run start from what the first run left.
            GameRun again = new GameRun(data);
            Assert.DoesNotContain("/PostName", again.Screen);
            again.Do("click MainGameMenuForm/m_SettingBtn");
            Assert.Equal(name, again.Shown("PlayerForm", "m_PlayerName"));
        }
    }
}
