/*
 * Drives the game through GameRun to check marathon and duel play from start to end. Each test
 * starts on a fresh data path, clicks through forms with Do, answers with Answer, and reads
 * widgets back with Shown and IsOpen. Where a test needs coins, it first runs and quits once so a
 * save exists, then rewrites that save with EditSave before the run it checks. The marathon tests
 * cover the second chance, settlement pay and the best score kept across a restart. The duel tests
 * cover the ticket price, the round count, the reward and the wheel.
 */
using Xunit;

namespace Tests
{
    public class MarathonDuelTests : GameTest
    {
        [Fact]
        public void MarathonRunsToAWrongAnswerWithOneSecondChanceAndPaysAndKeepsTheRun()
        {
            string data = NewDataPath();
            GameRun run = new GameRun(data);
            run.Do("click MainMenuForm/m_MarathonGameBtn");
            // A new save has a best of 0; 5 and 50 are the per-answer pay and the per-twenty bonus
            // that the settlement checks below multiply out.
            Assert.Equal("0", run.Shown("MarathonModeForm", "m_NormalMaxCorrectNum"));
            Assert.Equal("5", run.Shown("MarathonModeForm", "m_NormalOneCorrectNum"));
            Assert.Equal("50", run.Shown("MarathonModeForm", "m_NormalTwentyCorrectNum"));
            run.Do("click MarathonModeForm/m_NormalStartGameBtn");
            // The subject title counts the right answers so far, so it reads 2 after two right
            // answers.
            Assert.Equal("Marathon - 0", run.Shown("AnswerForm", "m_SubjectName"));
            run.Answer(true);
            run.Answer(true);
            Assert.Equal("Marathon - 2", run.Shown("AnswerForm", "m_SubjectName"));

            // The first wrong answer offers the second chance; its ad brings a new question.
            run.Answer(false);
            Assert.Equal("Another Chance", run.Shown("AdvertiseForm", "m_TitleText"));
            run.Do("click AdvertiseForm/m_CommonBtn");
            // The rewarded ad is checked through its log line on Screen; afterwards the count is
            // still 2, so the second chance swaps the question without adding or taking away a
            // right answer.
            Assert.Contains("[ads] rewarded 51006", run.Screen);
            Assert.False(run.IsOpen("AdvertiseForm"));
            Assert.Equal("Marathon - 2", run.Shown("AnswerForm", "m_SubjectName"));
            run.Answer(true);

            // The second wrong answer ends the run on the settlement page: 3 right, 5 coins each.
            run.Answer(false);
            // No advertise form opens this time: only one second chance is offered in this run.
            Assert.False(run.IsOpen("AdvertiseForm"));
            Assert.False(run.IsOpen("AnswerForm"));
            // 3 right answers at 5 coins each give a reward of 15, and there is no bonus below
            // twenty right, so the total is 15 + 0 = 15.
            Assert.Equal("3", run.Shown("MarathonModeForm", "m_SettlementCorrectNum"));
            Assert.Equal("15", run.Shown("MarathonModeForm", "m_SettlementRewardNum"));
            Assert.Equal("0", run.Shown("MarathonModeForm", "m_SettlementBonusNum"));
            Assert.Equal("15", run.Shown("MarathonModeForm", "m_SettlementAllScore"));
            Assert.Equal("3", run.Shown("MarathonModeForm", "m_SettlementMaxCorrectNum"));
            run.Do("click MarathonModeForm/m_BackBtn");
            // A new save starts at 0 coins, so a balance of 15 is exactly the settlement pay.
            Assert.Equal("15", run.Shown("MainMenuForm", "m_CoinText"));
            run.Do("quit");

            // A second GameRun on the same data path reads what the first run saved at quit, so
            // the best of 3 is still there after the restart.
            GameRun again = new GameRun(data);
            again.Do("click MainMenuForm/m_MarathonGameBtn");
            Assert.Equal("3", again.Shown("MarathonModeForm", "m_NormalMaxCorrectNum"));
        }

        [Fact]
        public void MarathonPaysTheBonusPerTwenty()
        {
            GameRun run = new GameRun(NewDataPath());
            run.Do("click MainMenuForm/m_MarathonGameBtn", "click MarathonModeForm/m_NormalStartGameBtn");
            for (int i = 0; i < 20; i++)
            {
                run.Answer(true);
            }
            Assert.Equal("Marathon - 20", run.Shown("AnswerForm", "m_SubjectName"));
            // A second chance turned down ends the run at once.
            run.Answer(false);
            run.Do("click AdvertiseForm/m_CancelBtn");
            // 20 right answers at 5 coins each give 100, plus one bonus of 50 for the first
            // twenty, so the total is 150.
            Assert.Equal("20", run.Shown("MarathonModeForm", "m_SettlementCorrectNum"));
            Assert.Equal("100", run.Shown("MarathonModeForm", "m_SettlementRewardNum"));
            Assert.Equal("50", run.Shown("MarathonModeForm", "m_SettlementBonusNum"));
            Assert.Equal("150", run.Shown("MarathonModeForm", "m_SettlementAllScore"));
        }

        [Fact]
        public void MarathonPropsChargeTheMarathonPricesTheyShow()
        {
            string data = NewDataPath();
            // Running once and quitting writes a save holding "Coin":0, which EditSave then
            // replaces so that the next run starts with 1000 coins.
            new GameRun(data).Do("quit");
            GameRun.EditSave(data, "Answer.PlayerInfo0", "\"Coin\":0", "\"Coin\":1000");
            GameRun run = new GameRun(data);
            run.Do("click MainMenuForm/m_MarathonGameBtn", "click MarathonModeForm/m_NormalStartGameBtn");
            // Boom costs 100 in a marathon; buying it leaves 1000 - 100 = 900 coins, and after
            // that the button shows as disabled.
            Assert.Equal("100", run.Shown("AnswerForm", "m_PropBoomMoney"));
            Assert.Equal("1000", run.Shown("AnswerForm", "m_CoinNum"));
            run.Do("click AnswerForm/m_PropBoomBtn");
            Assert.Equal("900", run.Shown("AnswerForm", "m_CoinNum"));
            Assert.Equal("(disabled)", run.Shown("AnswerForm", "m_PropBoomBtn"));
        }

        [Fact]
        public void DuelFromTheChosenLevelTakesItsTicketPlaysUpToFiveRoundsAndPaysItsRewardByResult()
        {
            string data = NewDataPath();
            new GameRun(data).Do("quit");
            GameRun.EditSave(data, "Answer.PlayerInfo0", "\"Coin\":0", "\"Coin\":1200");
            // 1200 coins is exactly the ticket of level 1, so starting that level leaves 0 coins.
            GameRun run = new GameRun(data, null, 1);
            run.Do("click MainMenuForm/m_DuelGameBtn");
            // Indices [0] and [2] are the first and last levels; the ready panel then repeats the
            // chosen level's reward and ticket, 2000 and 1200.
            Assert.Equal("400", run.Shown("SelectDuelForm", "m_RewardCoinText[0]"));
            Assert.Equal("12000", run.Shown("SelectDuelForm", "m_RewardCoinText[2]"));
            Assert.Equal("200", run.Shown("SelectDuelForm", "m_GameTicketText[0]"));
            Assert.Equal("7000", run.Shown("SelectDuelForm", "m_GameTicketText[2]"));
            run.Do("click SelectDuelForm/m_StartGameBtns[1]");
            Assert.Equal("2000", run.Shown("SelectDuelForm", "m_ReadyRoot/m_RewardCoinText"));
            Assert.Equal("1200", run.Shown("SelectDuelForm", "m_ReadyRoot/m_GameTicketText"));
            Assert.NotNull(run.Shown("SelectDuelForm", "m_ReadyRoot/m_OpponentNameText"));
            run.Do("click SelectDuelForm/m_ReadyRoot/m_StartGameBtn");
            Assert.False(run.IsOpen("SelectDuelForm"));
            // 1200 - 1200 = 0: the ticket is paid when the duel starts, before any round is
            // played.
            Assert.Equal("0", run.Shown("AnswerForm", "m_CoinNum"));

            // The player answers rounds 1, 3 and 5 right; with this seed the opponent gets two of
            // the five right.
            int round = 0;
            // The loop plays until the answer form stays closed; each pass checks the round
            // counter before answering, so a skipped or repeated round makes the test fail.
            while (run.IsOpen("AnswerForm"))
            {
                round++;
                Assert.Equal(round + "/5", run.Shown("AnswerForm", "m_DuelRound"));
                run.Answer(round % 2 == 1);
                // Between rounds the answer form can be closed for a while; this waits up to three
                // one-second steps for either the next question or the duel's settlement score,
                // whichever shows first.
                for (int i = 0; i < 3 && !run.IsOpen("AnswerForm") && run.Shown("DuelModeForm", "m_SettlementDuelScore") == null; i++)
                {
                    run.Do("wait 1");
                }
            }
            // Exactly five rounds were played, and 3 player points against 2 make a win.
            Assert.Equal(5, round);
            Assert.Equal("3-2", run.Shown("DuelModeForm", "m_SettlementDuelScore"));
            Assert.Equal("You Win", run.Shown("DuelModeForm", "m_SettlementWinOrLose"));
            run.Do("click DuelModeForm/m_SettlementBackBtn");
            // The new balance is 0 + 2000, the chosen level's reward.
            Assert.Equal("2000", run.Shown("MainMenuForm", "m_CoinText"));
        }

        [Fact]
        public void DuelWithoutTheTicketsCoinsDoesNotStartAndOffersCoins()
        {
            GameRun run = new GameRun(NewDataPath());
            // A new save has 0 coins, below level 0's ticket of 200, so the start button opens the
            // coin offer and the select form stays open.
            run.Do("click MainMenuForm/m_DuelGameBtn", "click SelectDuelForm/m_StartGameBtns[0]", "click SelectDuelForm/m_ReadyRoot/m_StartGameBtn");
            Assert.Equal("More Coins", run.Shown("AdvertiseForm", "m_TitleText"));
            Assert.True(run.IsOpen("SelectDuelForm"));
            Assert.False(run.IsOpen("AnswerForm"));
        }

        [Fact]
        public void DuelWheelLandingOnRandomStillBringsAQuestion()
        {
            string data = NewDataPath();
            new GameRun(data).Do("quit");
            // 200 coins pay exactly for level 0's ticket.
            GameRun.EditSave(data, "Answer.PlayerInfo0", "\"Coin\":0", "\"Coin\":200");
            GameRun run = new GameRun(data);
            run.Do("click MainMenuForm/m_DuelGameBtn", "click SelectDuelForm/m_StartGameBtns[0]");
            // With this seed the wheel's first draw, GetRandom(0, 7), is 6: SubjectType.Random.
            run.Call("Stubs", "GameFramework.Utility+Random", "SetSeed", 6);
            run.Do("click SelectDuelForm/m_ReadyRoot/m_StartGameBtn");
            Assert.Equal("1/5", run.Shown("AnswerForm", "m_DuelRound"));
            // A question is shown even for the Random subject, and after a right answer and one
            // second, round 2 begins.
            Assert.NotNull(run.Shown("AnswerForm", "m_AnswerTilet"));
            run.Answer(true);
            run.Do("wait 1");
            Assert.Equal("2/5", run.Shown("AnswerForm", "m_DuelRound"));
        }
    }
}
