/*
 * Drives the classic and challenge modes through GameRun sessions on a shared data path, checking
 * lives, turns, stars, characters, settlement and payouts through the text each form shows. The
 * opponent's turn is reached by quitting, using Restart to set its saved AnswerTime deadline to 0,
 * and starting again. A seed fixes the wheel and answer outcomes the assertions depend on.
 * SavedRooms reads the saved rooms back as raw text with backslashes stripped, so keys can be
 * matched with plain quotes. SpinAndEnter and EndTheTurnWithAWrongAnswer share the steps that take
 * a classic turn to its first question.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class ClassicTests : GameTest
    {
        private const string Menu = "MainMenuForm";
        /// <summary>
        /// The first room in each of the menu's lists. Tests look it up under m_YourNodeData,
        /// m_TheirNodeData or m_EndNodeData, depending on whose turn it is or whether the match has
        /// ended.
        /// </summary>
        private const string Room = "m_Root/Room - 0";

        /// <summary>
        /// Lives start at 3 and each classic or challenge start spends one. At 0, the start goes
        /// through the ad and still lands in the mode.
        /// </summary>
        [Fact]
        public void StartSpendsALifeAndWithNoneLeftTheRewardedAdGivesTheOneItSpends()
        {
            string data = NewDataPath();
            GameRun run = new GameRun(data);
            Assert.Equal("3", run.Shown(Menu, "m_LifeText"));
            // Entering the mode spends the life even when the room is left at once.
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn");
            Assert.True(run.IsOpen("ClassicModeForm"));
            run.Do("click ClassicModeForm/m_BackBtn");
            Assert.Equal("2", run.Shown(Menu, "m_LifeText"));

            // ModeGroup[1] selects the challenge mode; without that click the classic mode is
            // entered.
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_ModeGroup[1]", "click SelectModeForm/m_EnterGameBtn");
            Assert.True(run.IsOpen("ChallengeModeForm"));
            // The challenge lobby has no way back but its first question: restart instead.
            run.Do("quit");
            // The life spent on the challenge start survives the restart: 3 - 1 - 1 = 1.
            run = new GameRun(data);
            Assert.Equal("1", run.Shown(Menu, "m_LifeText"));
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn", "click ClassicModeForm/m_BackBtn");
            Assert.Equal("0", run.Shown(Menu, "m_LifeText"));

            // With no life New Game plays the rewarded ad, whose life the start then spends.
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn");
            Assert.True(run.IsOpen("ClassicModeForm"));
            run.Do("click ClassicModeForm/m_BackBtn");
            // The counter stays at 0 because this start spends the life the ad gave.
            Assert.Equal("0", run.Shown(Menu, "m_LifeText"));
        }

        /// <summary>
        /// After one challenge start and a restart, lives read 2 and the refill countdown reads
        /// between 29:00 and 29:59, so the refill began with that start.
        /// </summary>
        [Fact]
        public void AChallengeStartAlsoStartsTheLifeRefill()
        {
            string data = NewDataPath();
            // The whole first session is one Do call ending in quit, so the challenge start is
            // saved before the restart.
            new GameRun(data).Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_ModeGroup[1]", "click SelectModeForm/m_EnterGameBtn", "quit");
            GameRun run = new GameRun(data);
            Assert.Equal("2", run.Shown(Menu, "m_LifeText"));
            Assert.Matches("^29:[0-5][0-9]$", run.Shown(Menu, "m_LifeTimeText"));
        }

        [Fact]
        public void RightAnswerEarnsAStarAndTheRoomIsListedAgainAfterRestart()
        {
            string data = NewDataPath();
            GameRun run = new GameRun(data);
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn");
            // With this seed the wheel lands on a subject (Science): a right answer earns a star.
            run.Seed(1);
            Assert.Equal("Science", SpinAndEnter(run));
            run.Answer(true);
            Assert.True(run.IsOpen("ClassicModeForm"));
            Assert.False(run.IsOpen("AnswerForm"));
            // The round stays at 1 after a right answer: the player keeps the turn.
            Assert.Equal("Round 1/25", run.Shown("ClassicModeForm", "m_Round"));
            run.Do("click ClassicModeForm/m_BackBtn");
            Assert.Equal("0 - 0", run.Shown(Menu, "m_YourNodeData/" + Room + "/m_Score"));
            run.Do("quit");
            // After quit the save holds one star; SavedRooms strips the backslashes so the key
            // matches with plain quotes.
            Assert.Contains("\"ClassicModeCurStarNum\":1", SavedRooms(data));

            run = new GameRun(data);
            Assert.Equal("Round 1", run.Shown(Menu, "m_YourNodeData/" + Room + "/m_Round"));
            run.Do("click MainMenuForm/m_YourNodeData/" + Room);
            Assert.Equal("Round 1/25", run.Shown("ClassicModeForm", "m_Round"));
            // Back on the player's own turn, m_PointerBtn shows nothing, unlike the "(disabled)"
            // asserted while the opponent holds the turn.
            Assert.Null(run.Shown("ClassicModeForm", "m_PointerBtn"));
        }

        [Fact]
        public void WrongAnswerWaitsForTheOpponentWhoseRightAnswersEarnStarsAndWhoHandsPlayBack()
        {
            string data = NewDataPath();
            // The third argument seeds the run with 1, so the spin and answer flow repeat the same
            // way on every run.
            GameRun run = new GameRun(data, null, 1);
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn");
            SpinAndEnter(run);
            run.Answer(false);
            // A wrong answer first offers the second-chance ad; cancelling it and continuing ends
            // the turn.
            Assert.Equal("Another Chance", run.Shown("AdvertiseForm", "m_TitleText"));
            run.Do("click AdvertiseForm/m_CancelBtn", "click AnswerForm/m_ContinueBtn");
            // The round moves to 2 and the room is listed under the opponent's list.
            Assert.Equal("Round 2", run.Shown(Menu, "m_TheirNodeData/" + Room + "/m_Round"));
            run.Do("click MainMenuForm/m_TheirNodeData/" + Room);
            // While the opponent holds the turn, the wheel button is shown as disabled.
            Assert.Equal("(disabled)", run.Shown("ClassicModeForm", "m_PointerBtn"));
            run.Do("click ClassicModeForm/m_BackBtn", "quit");

            // The opponent's deadline has passed: its turn runs at the restart and moves the room
            // on the open menu. With this seed it answers two stars right, then one wrong.
            run = Restart(data, "AnswerTime", "0", 20);
            // The opponent's turn moved round 2 to 3 and handed the room back to the player's
            // list.
            Assert.Equal("Round 3", run.Shown(Menu, "m_YourNodeData/" + Room + "/m_Round"));
            run.Do("click MainMenuForm/m_YourNodeData/" + Room);
            Assert.Null(run.Shown("ClassicModeForm", "m_PointerBtn"));
            Assert.Equal("Round 3/25", run.Shown("ClassicModeForm", "m_Round"));
            run.Do("quit");
            // CurStarNum counts the opponent's stars, separately from the player's
            // ClassicModeCurStarNum.
            Assert.Contains("\"CurStarNum\":2", SavedRooms(data));
        }

        /// <summary>
        /// Covers the opponent landing on Random: taking a character must not write an error to the
        /// screen, and it must be recorded in OpponentCollect.
        /// </summary>
        [Fact]
        public void OpponentsRandomPickTakesACharacterWithAQuestionOfASubject()
        {
            string data = NewDataPath();
            EndTheTurnWithAWrongAnswer(data);
            // With this seed the opponent's wheel lands on Random and it answers right.
            GameRun run = Restart(data, "AnswerTime", "0", 6);
            Assert.DoesNotContain("[error]", run.Screen);
            Assert.Equal("Round 3", run.Shown(Menu, "m_YourNodeData/" + Room + "/m_Round"));
            run.Do("quit");
            // Exactly one of the six OpponentCollect entries is 1: one character taken.
            Assert.Contains("\"OpponentCollect\":[0,0,0,1,0,0]", SavedRooms(data));
        }

        /// <summary>
        /// A third character, won from a full crown in the first round, must end the player's turn.
        /// </summary>
        [Fact]
        public void AThirdCharacterInTheFirstRoundHandsTheTurnToTheOpponent()
        {
            string data = NewDataPath();
            // Opens and leaves a classic room so the save holds one room to patch.
            new GameRun(data).Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn", "click ClassicModeForm/m_BackBtn", "quit");
            // Two characters held and a full crown whose character is chosen.
            GameRun.EditSave(data, "Answer.SavaRoomList", @"(PlayerCollect\W+)[\d,]+", "${1}1,1,0,0,0,0");
            // ${1} keeps the captured key and separator and replaces only the value after them;
            // here None becomes ChooseCharacter.
            GameRun.EditSave(data, "Answer.SavaRoomList", @"(GameSelectCharacterType\W+)None", "${1}ChooseCharacter");
            // Restart also sets ClassicModeCurStarNum to 3, the full crown.
            GameRun run = Restart(data, "ClassicModeCurStarNum", "3");
            run.Do("click MainMenuForm/m_YourNodeData/" + Room, "click ClassicModeForm/m_SelectEnterGameBtn");
            run.Answer(true);
            Assert.False(run.IsOpen("AnswerForm"));
            // The room is now in the opponent's list at round 2, so the turn passed even though
            // the answer was right.
            Assert.Equal("Round 2", run.Shown(Menu, "m_TheirNodeData/" + Room + "/m_Round"));
        }

        /// <summary>
        /// A timeout while the coin offer for the bomb item is open still leads to the
        /// second-chance offer.
        /// </summary>
        [Fact]
        public void TimeRunningOutUnderAPurchaseOfferStillOffersTheSecondChance()
        {
            GameRun run = new GameRun(NewDataPath());
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn");
            SpinAndEnter(run);
            // Using the bomb item opens the coin purchase offer.
            run.Do("click AnswerForm/m_PropBoomBtn");
            Assert.Equal("More Coins", run.Shown("AdvertiseForm", "m_TitleText"));
            // Waiting 25 seconds lets the answer time run out while the coin offer is still open.
            run.Do("wait 25");
            // Searched in the whole Screen; the two cancels that follow close both offers before
            // the turn continues.
            Assert.Contains("m_TitleText: Another Chance", run.Screen);
            run.Do("click AdvertiseForm/m_CancelBtn", "click AdvertiseForm/m_CancelBtn", "click AnswerForm/m_ContinueBtn");
            // After declining, the turn passes as after any wrong answer.
            Assert.Equal("Round 2", run.Shown(Menu, "m_TheirNodeData/" + Room + "/m_Round"));
        }

        [Fact]
        public void GiveUpAsksFirstAndClosesTheRoom()
        {
            GameRun run = new GameRun(NewDataPath());
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn", "click ClassicModeForm/m_GiveupBtn");
            // Give up first asks for confirmation; cancel keeps the room open, and confirm closes
            // it and moves it to the ended list.
            Assert.Equal("Do you really want to give up this game?", run.Shown("DialogForm", "m_MessageText"));
            run.Do("click DialogForm/m_CancelBtn");
            Assert.False(run.IsOpen("DialogForm"));
            Assert.True(run.IsOpen("ClassicModeForm"));
            run.Do("click ClassicModeForm/m_GiveupBtn", "click DialogForm/m_ConfirmBtn");
            Assert.False(run.IsOpen("ClassicModeForm"));
            Assert.Equal("Game over", run.Shown(Menu, "m_EndNodeData/" + Room + "/m_Round"));
        }

        /// <summary>
        /// A right answer in a round past the last ends the match: the settlement shows, the room
        /// moves to the ended list, and achievement coins are paid.
        /// </summary>
        [Fact]
        public void LastRoundSettlesTheMatchAndPaysTheAchievements()
        {
            string data = NewDataPath();
            GameRun run = new GameRun(data);
            // Opens and leaves a room so the save holds one to patch.
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn", "click ClassicModeForm/m_BackBtn", "quit");
            // The rounds have run out (a player would need 25 turns to get here).
            run = Restart(data, "Round", "26");
            run.Do("click MainMenuForm/m_YourNodeData/" + Room);
            // With this seed the wheel lands on Random: the right answer takes a character.
            run.Seed(6);
            // After a Random landing, SpinAndEnter enters through the select button and returns
            // null.
            SpinAndEnter(run);
            run.Answer(true);
            // One character against none: a win.
            Assert.Equal("Game Over", run.Shown("SettlementForm", "m_ClassicWinOrLose"));
            // The settlement score is written "1-0", without the spaces the menu's score uses.
            Assert.Equal("1-0", run.Shown("SettlementForm", "m_ClassicScore"));
            run.Do("click SettlementForm/m_ClassicCloseBtn");
            Assert.Equal("Game over", run.Shown(Menu, "m_EndNodeData/" + Room + "/m_Round"));
            // First Victory (100) and Regular Player (200).
            Assert.Equal("300", run.Shown(Menu, "m_CoinText"));
        }

        /// <summary>
        /// The opponent's turn in a round past the last settles a room that the player never opened
        /// after the restart.
        /// </summary>
        [Fact]
        public void OpponentSettlesItsOwnRoomWhileNoRoomIsOpen()
        {
            string data = NewDataPath();
            EndTheTurnWithAWrongAnswer(data);
            // Sets the saved Round value to 26. Group 1 keeps the key and the non-digits that
            // follow it, such as the quote and colon.
            GameRun.EditSave(data, "Answer.SavaRoomList", @"(Round\D+)\d+", "${1}26");
            // Restart with only the key given sets AnswerTime to 0 and runs without a seed.
            GameRun run = Restart(data, "AnswerTime");
            Assert.DoesNotContain("[error]", run.Screen);
            Assert.Equal("Game over", run.Shown(Menu, "m_EndNodeData/" + Room + "/m_Round"));
        }

        /// <summary>
        /// A challenge of 12 questions: 11 right and one timeout, then the opponent's 2 right, all
        /// settled at the restart with a 300-coin payout.
        /// </summary>
        [Fact]
        public void ChallengeOfTwelveTimedQuestionsIsSettledAfterTheOpponentsTurn()
        {
            string data = NewDataPath();
            GameRun run = new GameRun(data, null, 1);
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_ModeGroup[1]", "click SelectModeForm/m_EnterGameBtn");
            Assert.Equal("300", run.Shown("ChallengeModeForm", "m_CoinText"));
            run.Do("click ChallengeModeForm/m_NewGameBtn");
            for (int i = 1; i <= 12; i++)
            {
                // Each question's subject name carries its index out of 12; for example, "3/12".
                Assert.Contains(i + "/12", run.Shown("AnswerForm", "m_SubjectName"));
                // The last question runs out of time, which counts as a wrong answer.
                if (i < 12)
                {
                    run.Answer(true);
                }
                else
                {
                    // Waiting 21 seconds outlasts the answer time, so the twelfth question ends
                    // unanswered.
                    run.Do("wait 21");
                }
            }
            Assert.Equal("Round 12/12", run.Shown(Menu, "m_TheirNodeData/" + Room + "/m_Round"));
            // After the twelfth question the room waits on the opponent with the score at 11 - 0.
            Assert.Equal("11 - 0", run.Shown(Menu, "m_TheirNodeData/" + Room + "/m_Score"));
            // Coins are read before the restart so the payout can be checked as a difference.
            int coins = int.Parse(run.Shown(Menu, "m_CoinText"));
            run.Do("quit");

            // The opponent answers its twelve at the restart; with this seed it gets 2 right.
            run = Restart(data, "AnswerTime", "0", 1);
            Assert.Equal("Game over", run.Shown(Menu, "m_EndNodeData/" + Room + "/m_Round"));
            Assert.Equal("11 - 2", run.Shown(Menu, "m_EndNodeData/" + Room + "/m_Score"));
            // Settling pays 300 coins on top of what the player held before quitting.
            Assert.Equal((coins + 300).ToString(), run.Shown(Menu, "m_CoinText"));
            run.Do("click MainMenuForm/m_EndNodeData/" + Room);
            Assert.Equal("Game Over", run.Shown("SettlementForm", "m_ChallengeWinOrLose"));
            // 11 of 12 questions were answered in time.
            Assert.Equal("11/12", run.Shown("SettlementForm", "m_ChallengeRoundTime"));
            Assert.Equal("11", run.Shown("SettlementForm", "m_ChallengePlayerCorrectNum"));
        }

        /// <summary>
        /// Spins the wheel and enters the question: from the character panel of the subject it
        /// landed on (returned), or from the select root after a Random landing (null).
        /// </summary>
        private static string SpinAndEnter(GameRun run)
        {
            // Clicking the pointer spins the wheel. m_ShowCharacter/m_Tilet then shows the landed
            // subject, or nothing after a Random landing.
            run.Do("click ClassicModeForm/m_PointerBtn");
            string subject = run.Shown("ClassicModeForm", "m_ShowCharacter/m_Tilet");
            // Both branches end in the answer form; after a Random landing, the question entered
            // through the select button is Geography, as asserted.
            run.Do(subject != null ? "click ClassicModeForm/m_ShowCharacter/m_EnterGameBtn" : "click ClassicModeForm/m_SelectEnterGameBtn");
            Assert.Equal(subject ?? "Geography", run.Shown("AnswerForm", "m_SubjectName"));
            return subject;
        }

        /// <summary>
        /// A new classic room whose first turn ends with a wrong answer, handing it to the
        /// opponent; then the game is ended.
        /// </summary>
        private static void EndTheTurnWithAWrongAnswer(string data)
        {
            // Seeded with 1 so the wrong-answer turn, and the room it saves, repeat the same way
            // for each caller.
            GameRun run = new GameRun(data, null, 1);
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_EnterGameBtn");
            SpinAndEnter(run);
            run.Answer(false);
            // Declining the second chance and continuing hands the turn over; quit saves it.
            run.Do("click AdvertiseForm/m_CancelBtn", "click AnswerForm/m_ContinueBtn", "quit");
        }

        /// <summary>
        /// Sets a number inside the saved rooms (the opponent's deadline "AnswerTime" by default
        /// into the past) and starts the game again, seeded if a seed is given.
        /// </summary>
        private static GameRun Restart(string data, string key, string value = "0", int? seed = null)
        {
            // Captures the key and the non-digits after it, then replaces the number. For example,
            // key "Round" and value "26" turn Round\":2 into Round\":26.
            GameRun.EditSave(data, "Answer.SavaRoomList", "(" + key + @"\D+)\d+", "${1}" + value);
            return new GameRun(data, null, seed);
        }

        private static string SavedRooms(string data)
        {
            // Settings.json under the data path holds the saved rooms as escaped text. Removing
            // the backslashes lets tests match "\"Key\":value" as plain JSON.
            return File.ReadAllText(Path.Combine(data, "Settings.json")).Replace("\\", string.Empty);
        }
    }
}
