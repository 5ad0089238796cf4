using Xunit;

namespace Tests
{
    public class MarathonDuelTests
    {
        [Fact]
        public void MarathonRunsToAWrongAnswerWithOneSecondChanceAndPaysAndKeepsTheRun()
        {
            string data = GameRun.NewDataPath();
            GameRun run = new GameRun(data);
            run.Do("click MainMenuForm/m_MarathonGameBtn");
            Assert.Equal("0", run.Shown("MarathonModeForm", "m_NormalMaxCorrectNum"));
            Assert.Equal("5", run.Shown("MarathonModeForm", "m_NormalOneCorrectNum"));
            Assert.Equal("50", run.Shown("MarathonModeForm", "m_NormalTwentyCorrectNum"));
            run.Do("click MarathonModeForm/m_NormalStartGameBtn");
            Assert.Equal("Marathon - 0", run.Shown("AnswerForm", "m_SubjectName"));
            run.Answer(true);
            run.Answer(true);
            Assert.Equal("Marathon - 2", run.Shown("AnswerForm", "m_SubjectName"));

            // The first wrong answer offers the second chance; its ad brings a new question.
            run.Answer(false);
            Assert.Equal("Another Chance", run.Shown("AdvertiseForm", "m_TitleText"));
            run.Do("click AdvertiseForm/m_CommonBtn");
            Assert.Contains("[ads] rewarded 51006", run.Screen);
            Assert.False(run.IsOpen("AdvertiseForm"));
            Assert.Equal("Marathon - 2", run.Shown("AnswerForm", "m_SubjectName"));
            run.Answer(true);

            // The second wrong answer ends the run on the settlement page: 3 right, 5 coins each.
            run.Answer(false);
            Assert.False(run.IsOpen("AdvertiseForm"));
            Assert.False(run.IsOpen("AnswerForm"));
            Assert.Equal("3", run.Shown("MarathonModeForm", "m_SettlementCorrectNum"));
            Assert.Equal("15", run.Shown("MarathonModeForm", "m_SettlementRewardNum"));
            Assert.Equal("0", run.Shown("MarathonModeForm", "m_SettlementBonusNum"));
            Assert.Equal("15", run.Shown("MarathonModeForm", "m_SettlementAllScore"));
            Assert.Equal("3", run.Shown("MarathonModeForm", "m_SettlementMaxCorrectNum"));
            run.Do("click MarathonModeForm/m_BackBtn");
            Assert.Equal("15", run.Shown("MainMenuForm", "m_CoinText"));
            run.Do("quit");

            GameRun again = new GameRun(data);
            again.Do("click MainMenuForm/m_MarathonGameBtn");
            Assert.Equal("3", again.Shown("MarathonModeForm", "m_NormalMaxCorrectNum"));
        }

        [Fact]
        public void MarathonPaysTheBonusPerTwentyAndAShorterRunKeepsTheBest()
        {
            GameRun run = new GameRun(GameRun.NewDataPath());
            run.Do("click MainMenuForm/m_MarathonGameBtn", "click MarathonModeForm/m_NormalStartGameBtn");
            for (int i = 0; i < 20; i++)
            {
                run.Answer(true);
            }
            Assert.Equal("Marathon - 20", run.Shown("AnswerForm", "m_SubjectName"));
            // A second chance turned down ends the run at once.
            run.Answer(false);
            run.Do("click AdvertiseForm/m_CancelBtn");
            Assert.Equal("20", run.Shown("MarathonModeForm", "m_SettlementCorrectNum"));
            Assert.Equal("100", run.Shown("MarathonModeForm", "m_SettlementRewardNum"));
            Assert.Equal("50", run.Shown("MarathonModeForm", "m_SettlementBonusNum"));
            Assert.Equal("150", run.Shown("MarathonModeForm", "m_SettlementAllScore"));

            run.Do("click MarathonModeForm/m_SettlementTryAgainBtn");
            Assert.Equal("Marathon - 0", run.Shown("AnswerForm", "m_SubjectName"));
            run.Answer(false);
            run.Do("click AdvertiseForm/m_CancelBtn");
            Assert.Equal("0", run.Shown("MarathonModeForm", "m_SettlementAllScore"));
            Assert.Equal("20", run.Shown("MarathonModeForm", "m_SettlementMaxCorrectNum"));
            run.Do("click MarathonModeForm/m_BackBtn");
            Assert.Equal("150", run.Shown("MainMenuForm", "m_CoinText"));
        }

        [Fact]
        public void MarathonPropsChargeTheMarathonPricesTheyShow()
        {
            string data = GameRun.NewDataPath();
            new GameRun(data).Do("quit");
            GameRun.EditSave(data, "Answer.PlayerInfo0", "\"Coin\":0", "\"Coin\":1000");
            GameRun run = new GameRun(data);
            run.Do("click MainMenuForm/m_MarathonGameBtn", "click MarathonModeForm/m_NormalStartGameBtn");
            Assert.Equal("100", run.Shown("AnswerForm", "m_PropBoomMoney"));
            Assert.Equal("1000", run.Shown("AnswerForm", "m_CoinNum"));
            run.Do("click AnswerForm/m_PropBoomBtn");
            Assert.Equal("900", run.Shown("AnswerForm", "m_CoinNum"));
            Assert.Equal("(disabled)", run.Shown("AnswerForm", "m_PropBoomBtn"));
        }

        [Fact]
        public void DuelFromTheChosenLevelTakesItsTicketPlaysUpToFiveRoundsAndPaysItsRewardByResult()
        {
            string data = GameRun.NewDataPath();
            new GameRun(data).Do("quit");
            GameRun.EditSave(data, "Answer.PlayerInfo0", "\"Coin\":0", "\"Coin\":1200");
            GameRun run = new GameRun(data);
            run.Do("click MainMenuForm/m_DuelGameBtn");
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
            Assert.Equal("0", run.Shown("AnswerForm", "m_CoinNum"));

            // The opponent's answers are random: the player answers rounds 1, 3 and 5 right, and
            // the duel ends once a side has three or after round 5.
            int right = 0;
            int round = 0;
            while (run.IsOpen("AnswerForm"))
            {
                round++;
                Assert.Equal(round + "/5", run.Shown("AnswerForm", "m_DuelRound"));
                run.Answer(round % 2 == 1);
                right += round % 2;
                for (int i = 0; i < 3 && !run.IsOpen("AnswerForm") && run.Shown("DuelModeForm", "m_SettlementDuelScore") == null; i++)
                {
                    run.Do("wait 1");
                }
            }
            string[] score = run.Shown("DuelModeForm", "m_SettlementDuelScore").Split('-');
            int player = int.Parse(score[0]);
            int opponent = int.Parse(score[1]);
            Assert.Equal(right, player);
            Assert.True(player == 3 || opponent == 3 || round == 5, "ended early: " + round + " rounds " + player + "-" + opponent);
            Assert.Equal(player > opponent ? "You Win" : player == opponent ? "Draw" : "You Lose",
                run.Shown("DuelModeForm", "m_SettlementWinOrLose"));
            run.Do("click DuelModeForm/m_SettlementBackBtn");
            Assert.Equal((player > opponent ? 2000 : player == opponent ? 1000 : 0).ToString(), run.Shown("MainMenuForm", "m_CoinText"));
        }

        [Fact]
        public void DuelWithoutTheTicketsCoinsDoesNotStartAndOffersCoins()
        {
            GameRun run = new GameRun(GameRun.NewDataPath());
            run.Do("click MainMenuForm/m_DuelGameBtn", "click SelectDuelForm/m_StartGameBtns[0]", "click SelectDuelForm/m_ReadyRoot/m_StartGameBtn");
            Assert.Equal("More Coins", run.Shown("AdvertiseForm", "m_TitleText"));
            Assert.True(run.IsOpen("SelectDuelForm"));
            Assert.False(run.IsOpen("AnswerForm"));
        }

        [Fact]
        public void DuelWheelLandingOnRandomStillBringsAQuestion()
        {
            string data = GameRun.NewDataPath();
            new GameRun(data).Do("quit");
            GameRun.EditSave(data, "Answer.PlayerInfo0", "\"Coin\":0", "\"Coin\":200");
            GameRun run = new GameRun(data);
            run.Do("click MainMenuForm/m_DuelGameBtn", "click SelectDuelForm/m_StartGameBtns[0]");
            // With this seed the wheel's first draw, GetRandom(0, 7), is 6: SubjectType.Random.
            run.Call("Stubs", "GameFramework.Utility+Random", "SetSeed", 6);
            run.Do("click SelectDuelForm/m_ReadyRoot/m_StartGameBtn");
            Assert.Equal("1/5", run.Shown("AnswerForm", "m_DuelRound"));
            Assert.NotNull(run.Shown("AnswerForm", "m_AnswerTilet"));
            run.Answer(true);
            run.Do("wait 1");
            Assert.Equal("2/5", run.Shown("AnswerForm", "m_DuelRound"));
        }
    }
}
