/*
 * Checks the game's links to outside services as its log on Screen records them: profile and login
 * posts, a failed connection and the reconnect dialog, rewarded ads, analytics events, the refill
 * of lives over time and the first-run guide. Most tests build a GameRun on a fresh data path and
 * read the log. The connection test points the run at a local TCP listener instead. Other tests
 * set the Random seed or edit the save before acting, so that the outcome is known in advance.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class ServiceTests : GameTest
    {
        [Fact]
        public void ProfilePostsReachTheServerStandIn()
        {
            GameRun run = new GameRun(NewDataPath());
            // A new profile is posted one field at a time, the name first.
            Assert.Matches(@"\[server\] POST /PostName \{""name"":""\w+\.\w+""\}", run.Screen);
            // The head post is matched only up to its key, so any head value passes.
            foreach (string post in new[] { "/PostHeadwear {\"headwear\":0}", "/PostScore {\"score\":0}", "/PostAccuracy {\"accuracy\":0.0}", "/PostHead {\"head\":" })
            {
                Assert.Contains("[server] POST " + post, run.Screen);
            }
            run.Do("click MainGameMenuForm/m_SettingBtn", "click PlayerForm/m_EditNameBtn", "type EditNameForm/m_EditNameInput Quiz Master",
                "click EditNameForm/m_EditNameConfirmBtn");
            Assert.Contains("[server] POST /PostName {\"name\":\"Quiz Master\"}", run.Screen);
            // After the rename post no ConnectForm stays open.
            Assert.False(run.IsOpen("ConnectForm"));
        }

        [Fact]
        public void LoginPostReachesTheServerStandInAndOnlyItsOwnReplyClosesItsConnectForm()
        {
            GameRun run = new GameRun(NewDataPath());
            // The login types come from the game's MyGame assembly through run.GameType and are
            // held as dynamic, so SetValue and ToServer are bound at run time.
            dynamic login = Activator.CreateInstance(run.GameType("MyGame", "MyGame.LoginData"));
            login.SetValue("quiz", "secret");
            // Casting login to object keeps the CreateInstance call statically bound, with login
            // as the single constructor argument; both servers share the one login.
            dynamic server = Activator.CreateInstance(run.GameType("MyGame", "MyGame.LoginServer"), (object)login);
            dynamic second = Activator.CreateInstance(run.GameType("MyGame", "MyGame.LoginServer"), (object)login);
            server.ToServer(null);
            run.Do("wait 1");
            Assert.Contains("[server] POST /Login {\"name\":\"quiz\",\"password\":\"secret\"}", run.Screen);
            // The second login's form waits for its own reply.
            Assert.Single(Regex.Matches(run.Screen, "== ConnectForm"));
            second.ToServer(null);
            run.Do("wait 1");
            // Only once the second server has posted and had its own reply is no ConnectForm open.
            Assert.False(run.IsOpen("ConnectForm"));
        }

        [Fact]
        public void WithoutTheServerConnectFormWaitsThenTheReconnectDialogRestartsTheGame()
        {
            // A server that takes the connection and never answers: the first post waits (the
            // request times out after 10 s and is sent again).
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port, and the run's server address is built from
            // it; the listener takes connections but never replies.
            silent.Start();
            GameRun run = new GameRun(NewDataPath(), "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/");
            // The first post is still waiting for a reply, so the connect form is up and there is
            // no error yet.
            Assert.True(run.IsOpen("ConnectForm"));
            Assert.False(run.IsOpen("DialogForm"));

            // Now nothing listens there: the next failures bring the dialog.
            silent.Stop();
            // Once the listener stops, connections are refused, and within one second the connect
            // form gives way to the error dialog.
            run.Do("wait 1");
            Assert.False(run.IsOpen("ConnectForm"));
            Assert.Equal("Connection Error", run.Shown("DialogForm", "m_TitleText"));
            // Confirming closes the dialog, the activation event appears in the log and the main
            // menu is shown.
            run.Do("click DialogForm/m_ConfirmBtn");
            Assert.Contains("[analytics] activation", run.Screen);
            Assert.True(run.IsOpen("MainMenuForm"));
            Assert.False(run.IsOpen("DialogForm"));
        }

        [Fact]
        public void RewardedAdsGrantAClassicRespinAndASecondQuestion()
        {
            GameRun run = new GameRun(NewDataPath());
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn", "click ClassicModeForm/m_PointerBtn");
            // The again-chance is offered on the character panel of a subject landing.
            for (int spin = 0; spin < 20 && run.Shown("ClassicModeForm", "m_ShowCharacter/m_Tilet") == null; spin++)
            {
                run.Do("click ClassicModeForm/m_BackBtn", "click MainMenuForm/m_YourNodeData/m_Root/Room - 0", "click ClassicModeForm/m_PointerBtn");
            }
            run.Do("click ClassicModeForm/m_ShowCharacter/m_AgainChanceBtn");
            // The ad log line must be followed directly by the rotate-click event, with only
            // whitespace between them.
            Assert.Matches(@"\[ads\] rewarded 51002\s+\[analytics\] Brain Crack Classic_Rotate_Click", run.Screen);
            // After the respin the panel may or may not show a tile, so the entry button is chosen
            // by what is shown.
            run.Do(run.Shown("ClassicModeForm", "m_ShowCharacter/m_Tilet") != null
                ? "click ClassicModeForm/m_ShowCharacter/m_EnterGameCenterBtn" : "click ClassicModeForm/m_SelectEnterGameBtn");

            run.Answer(false);
            // After the wrong answer the boom button is disabled; the null after the ad means it
            // is enabled again for the new question.
            Assert.Equal("(disabled)", run.Shown("AnswerForm", "m_PropBoomBtn"));
            run.Do("click AdvertiseForm/m_CommonBtn");
            Assert.Contains("[ads] rewarded 51003", run.Screen);
            // A new question to answer, and a right answer goes on with the match.
            Assert.Null(run.Shown("AnswerForm", "m_PropBoomBtn"));
            run.Answer(true);
            // A right answer on the new question keeps the match going in classic mode instead of
            // going back to the main menu.
            Assert.True(run.IsOpen("ClassicModeForm"));
            Assert.False(run.IsOpen("MainMenuForm"));
        }

        [Fact]
        public void AnalyticsEventsAreSentThroughTheSdk()
        {
            GameRun run = new GameRun(NewDataPath());
            Assert.Contains("[analytics] init ", run.Screen);
            Assert.Contains("[analytics] activation", run.Screen);
            Assert.Contains("[analytics] Brain Crack Home_Show", run.Screen);
            run.Do("click MainGameMenuForm/m_RankBtn");
            Assert.Contains("[analytics] Brain Crack Ranking_Show", run.Screen);
        }

        [Fact]
        public void LivesComeBackOneEvery30MinutesAlsoForTheTimeAway()
        {
            string data = NewDataPath();
            new GameRun(data).Do("quit");
            // No life left, the refill started 65 minutes ago.
            GameRun.EditSave(data, "Answer.PlayerInfo0", "\"Life\":3", "\"Life\":0");
            // The refill start is stored as DateTime ticks from 65 minutes ago: 65 / 30 gives 2
            // whole lives, and being 5 minutes into the third leaves at most 25 minutes.
            GameRun.EditSave(data, "Answer.PlayerInfo0", "\"LifeTime\":-1", "\"LifeTime\":" + DateTime.Now.AddMinutes(-65).Ticks);
            GameRun run = new GameRun(data);
            Assert.Equal("2", run.Shown("MainMenuForm", "m_LifeText"));
            // The countdown reads 24 or 25 minutes, since seconds pass between the edit and this
            // check.
            Assert.Matches("^2[45]:[0-5][0-9]$", run.Shown("MainMenuForm", "m_LifeTimeText"));
            run.Do("quit");

            // The two lives are not paid twice, and the third comes when the countdown ends.
            run = new GameRun(data);
            // A restart must not count the 65 minutes again: there are still 2 lives and the same
            // countdown.
            Assert.Equal("2", run.Shown("MainMenuForm", "m_LifeText"));
            Assert.Matches("^2[45]:[0-5][0-9]$", run.Shown("MainMenuForm", "m_LifeTimeText"));
            // At least 65 minutes have passed, so at most 1500 s are left; waiting 1510 s brings
            // the third life, and at 3 lives the countdown is hidden.
            run.Do("wait 1510");
            Assert.Equal("3", run.Shown("MainMenuForm", "m_LifeText"));
            Assert.Null(run.Shown("MainMenuForm", "m_LifeTimeText"));
        }

        [Fact]
        public void GuideShowsEachStepAtItsButtonUntilItIsDone()
        {
            string data = NewDataPath();
            GameRun run = new GameRun(data);
            // Each guide step puts its hint on the button to press next, and pressing it moves the
            // hint to the next form.
            Assert.Equal("Tap here", run.Shown("MainMenuForm", "m_NewGameBtn/Guide/Hint"));
            run.Do("click MainMenuForm/m_NewGameBtn");
            Assert.Equal("Tap here", run.Shown("SelectModeForm", "m_EnterGameBtn/Guide/Hint"));
            run.Do("click SelectModeForm/m_EnterGameBtn");
            Assert.Equal("Tap here", run.Shown("ClassicModeForm", "m_PointerBtn/Guide/Hint"));
            // With this seed the wheel lands on a subject (Science), whose panel shows the last step.
            run.Call("Stubs", "GameFramework.Utility+Random", "SetSeed", 1);
            run.Do("click ClassicModeForm/m_PointerBtn");
            // The spin removes the pointer hint, and the last hint sits on the panel's enter
            // button.
            Assert.Null(run.Shown("ClassicModeForm", "m_PointerBtn/Guide/Hint"));
            Assert.Equal("Tap here", run.Shown("ClassicModeForm", "m_ShowCharacter/m_EnterGameBtn/Guide/Hint"));
            run.Do("click ClassicModeForm/m_ShowCharacter/m_EnterGameBtn", "quit");

            run = new GameRun(data);
            // After the last step and a quit, a new run on the same data shows no hint anywhere on
            // Screen.
            Assert.DoesNotContain("Guide/Hint", run.Screen);
        }
    }
}
