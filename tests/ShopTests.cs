/*
 * Checks the shop and paid purchases through GameRun. It covers which page the shop opens on for
 * each caller, that declined purchases credit nothing while paid ones credit their goods, and the
 * coin offer shown for a prop the player cannot afford. It also checks the rank tab's score and
 * accuracy after a short marathon. Purchases go through the Stubs store. In these tests that store
 * declines unless ApprovePurchases has been called on the run.
 */
using Xunit;

namespace Tests
{
    public class ShopTests : GameTest
    {
        [Fact]
        public void ShopOpensAtThePageItsCallerAsksFor()
        {
            GameRun run = new GameRun(NewDataPath());
            run.Do("click MainGameMenuForm/m_ShopBtn");
            // The shop tab opens on the Featured page and logs the page name with its show event.
            Assert.Equal("Featured", run.Shown("ShopForm", "m_PageTitle"));
            Assert.Contains("[analytics] Brain Crack Shop_Show Featured", run.Screen);
            // Goods 12, 13 and 14 of the goods table.
            Assert.Equal("1000", run.Shown("ShopForm", "m_AdvertiseShops[0]/m_Value1"));
            Assert.Equal("$1.99", run.Shown("ShopForm", "m_AdvertiseShops[0]/m_Price2"));
            Assert.Equal("5", run.Shown("ShopForm", "m_AdvertiseShops[0]/m_Value3"));

            // The three arrays line up by index: main-menu button i opens page pages[i], whose
            // first item, firstGoods[i], is in shop block i + 1.
            string[] buttons = { "m_AddLifeBtn", "m_AddDiamondBtn", "m_AddCoinBtn" };
            string[] pages = { "Lives", "Diamonds", "Coins" };
            // Each page lists its own kind's goods (3, 5 and 7 of the goods table), the others hidden.
            string[] firstGoods = { "3", "5", "5000" };
            for (int i = 0; i < buttons.Length; i++)
            {
                run.Do("click MainGameMenuForm/m_MainBtn", "click MainMenuForm/" + buttons[i]);
                Assert.False(run.IsOpen("MainMenuForm"));
                // The shop tab is shown as selected, and the main menu closes.
                Assert.Equal("[x]", run.Shown("MainGameMenuForm", "m_ShopBtn"));
                Assert.Equal(pages[i], run.Shown("ShopForm", "m_PageTitle"));
                Assert.Equal(firstGoods[i], run.Shown("ShopForm", "m_AdvertiseShops[" + (i + 1) + "]/m_Value1"));
                // Block 0, which holds the featured goods, is hidden on these pages.
                Assert.Null(run.Shown("ShopForm", "m_AdvertiseShops[0]/m_Value1"));
            }
            // The page asked for is used once: the shop tab opens the first page again.
            run.Do("click MainGameMenuForm/m_RankBtn", "click MainGameMenuForm/m_ShopBtn");
            Assert.Equal("Featured", run.Shown("ShopForm", "m_PageTitle"));
        }

        [Fact]
        public void PurchasesTheStoreRefusesCreditNothing()
        {
            GameRun run = new GameRun(NewDataPath());
            run.Do("click MainGameMenuForm/m_ShopBtn", "click ShopForm/m_AdvertiseShops[0]/m_Item1");
            // Without ApprovePurchases the store declines, and none of the three items logs a buy
            // event.
            Assert.Contains("[store] purchase coins_1000 declined", run.Screen);
            run.Do("click ShopForm/m_AdvertiseShops[0]/m_Item2", "click ShopForm/m_AdvertiseShops[0]/m_Item3");
            Assert.DoesNotContain("Shop_Buy_Click", run.Screen);
            run.Do("click MainGameMenuForm/m_MainBtn");
            // Balances stay at a new save's 3 lives, 0 diamonds and 0 coins.
            Assert.Equal("3", run.Shown("MainMenuForm", "m_LifeText"));
            Assert.Equal("0", run.Shown("MainMenuForm", "m_DimandText"));
            Assert.Equal("0", run.Shown("MainMenuForm", "m_CoinText"));
        }

        [Fact]
        public void PurchasesThePaidStoreReportsCreditTheirGoods()
        {
            GameRun run = new GameRun(NewDataPath());
            // The store stand-in of this run is paid from now on.
            run.Call("Stubs", "UnityEngine.Purchasing.StandInStore", "ApprovePurchases");
            run.Do("click MainGameMenuForm/m_ShopBtn", "click ShopForm/m_AdvertiseShops[0]/m_Item1");
            Assert.Contains("[store] purchase coins_1000 paid", run.Screen);
            Assert.Contains("[analytics] Brain Crack Shop_Buy_Click Featured 1000", run.Screen);
            run.Do("click ShopForm/m_AdvertiseShops[0]/m_Item2", "click ShopForm/m_AdvertiseShops[0]/m_Item3", "click MainGameMenuForm/m_MainBtn");
            // After three paid items: coins 0 + 1000 = 1000, diamonds 10, and lives 3 + 5 = 8 from
            // the third item's 5.
            Assert.Equal("1000", run.Shown("MainMenuForm", "m_CoinText"));
            Assert.Equal("10", run.Shown("MainMenuForm", "m_DimandText"));
            Assert.Equal("8", run.Shown("MainMenuForm", "m_LifeText"));
        }

        [Fact]
        public void APurchaseOfferSellsItsKindsGoodsAndConfirmShowsThePurchase()
        {
            GameRun run = new GameRun(NewDataPath());
            run.Call("Stubs", "UnityEngine.Purchasing.StandInStore", "ApprovePurchases");
            // Mode group 1 leads to ChallengeModeForm, and with 0 coins boom opens the coin offer.
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_ModeGroup[1]", "click SelectModeForm/m_EnterGameBtn",
                "click ChallengeModeForm/m_NewGameBtn", "click AnswerForm/m_PropBoomBtn");
            Assert.Equal("More Coins", run.Shown("AdvertiseForm", "m_TitleText"));
            Assert.Equal("5000", run.Shown("AdvertiseForm", "m_ModeObjects[0]/m_Value1"));
            run.Do("click AdvertiseForm/m_ModeObjects[0]/m_Item1", "click AdvertiseForm/m_CommonBtn");
            // The first offer item is bought with purchases approved, so after the common button
            // the answer form shows 0 + 5000 coins.
            Assert.Equal("5000", run.Shown("AnswerForm", "m_CoinNum"));
        }

        [Fact]
        public void RankTabShowsThePlayersScoreAndAccuracy()
        {
            GameRun run = new GameRun(NewDataPath());
            run.Do("click MainGameMenuForm/m_RankBtn");
            string name = run.Shown("RankForm", "m_PlayerName");
            Assert.Equal("Score: 0", run.Shown("RankForm", "m_PlayerScore"));
            Assert.Equal("Accuracy: 0 %", run.Shown("RankForm", "m_PlayerAccuracy"));

            // A marathon of one right answer (3 points) and one wrong (1 point).
            run.Do("click MainGameMenuForm/m_MainBtn", "click MainMenuForm/m_MarathonGameBtn", "click MarathonModeForm/m_NormalStartGameBtn");
            run.Answer(true);
            run.Answer(false);
            // Cancel turns down the second chance, which ends the marathon before the rank tab is
            // read.
            run.Do("click AdvertiseForm/m_CancelBtn", "click MarathonModeForm/m_BackBtn", "click MainGameMenuForm/m_RankBtn");
            Assert.Equal(name, run.Shown("RankForm", "m_PlayerName"));
            Assert.Equal("Score: 4", run.Shown("RankForm", "m_PlayerScore"));
            Assert.Equal("Accuracy: 50 %", run.Shown("RankForm", "m_PlayerAccuracy"));
        }

        [Fact]
        public void PropsThePlayerCannotPayForOfferMoreInAdvertiseForm()
        {
            GameRun run = new GameRun(NewDataPath());
            run.Do("click MainMenuForm/m_NewGameBtn", "click SelectModeForm/m_ModeGroup[1]", "click SelectModeForm/m_EnterGameBtn",
                "click ChallengeModeForm/m_NewGameBtn");
            Assert.Equal("0", run.Shown("AnswerForm", "m_CoinNum"));
            run.Do("click AnswerForm/m_PropBoomBtn");
            Assert.Equal("More Coins", run.Shown("AdvertiseForm", "m_TitleText"));
            run.Do("click AdvertiseForm/m_ModeObjects[0]/m_Item1");
            Assert.Contains("[store] purchase coins_5000 declined", run.Screen);
            // Cancelling the offer after the declined purchase leaves boom unused.
            run.Do("click AdvertiseForm/m_CancelBtn");
            Assert.False(run.IsOpen("AdvertiseForm"));
            // Boom was not used: its button is still there and the coins are untouched.
            Assert.Null(run.Shown("AnswerForm", "m_PropBoomBtn"));
            Assert.Equal("0", run.Shown("AnswerForm", "m_CoinNum"));
            // Skip is paid in right answers, of which the player has none.
            run.Do("click AnswerForm/m_PropSkipBtn");
            Assert.Equal("More Right Answers", run.Shown("AdvertiseForm", "m_TitleText"));
        }
    }
}
