/*
 * Exercises the card collection end to end through GameRun sessions that share one data path. Each
 * test quits a first session, patches the saved state with GameRun.EditSave, and starts a new
 * session that loads the patched save. Assertions read single widget values by form and path
 * through Shown, and the whole rendered text through Screen. Expected names, icons and outputs
 * come from the CollectCard data table, loaded once into Cards. The private helpers parse slot
 * ids, lit icons and timer text out of Screen so tests can compare them with table rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class CardTests : GameTest
    {
        /// <summary>
        /// Prefix of the main menu's card slots. A slot is named "Card - " plus the id of its card,
        /// or -1 while empty, and the tests address the first empty slot as "Card - -1[0]".
        /// </summary>
        private const string Slots = "m_CollectCardData/m_Root/";
        /// <summary>
        /// Template path of one series block in the collection preview; tests index it as Series +
        /// "[n]" and descend into m_Content for that series' cards.
        /// </summary>
        private const string Series = "m_CardSeriesContent/m_CardSeriesItemTmp";

        /// <summary>
        /// The card table's rows: Id, Name, Description, LightIconPath, GrayIconPath, OutputType,
        /// OutputNum, OutputTime, Series.
        /// </summary>
        private static readonly string[][] Cards = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "DataTables", "CollectCard.txt"))
            .Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Split('\t')).ToArray();

        /// <summary>
        /// Starts with two diamonds, draws a card from the shop reached through an empty slot, and
        /// follows that card through the collection, the detail form and one full output cycle of
        /// its slot.
        /// </summary>
        [Fact]
        public void ACardDrawnForADiamondFillsTheClickedSlotAndPaysItsOutputWhenItsTimerRunsOut()
        {
            // The first session is quit at once so that a save exists for EditSave to patch.
            string data = NewDataPath();
            new GameRun(data).Do("quit");
            // Replaces the saved diamond count of 0 with 2, so one draw at price 1 leaves 1, as
            // asserted after the buy.
            GameRun.EditSave(data, "Answer.PlayerInfo0", "\"Dimand\":0", "\"Dimand\":2");
            // A fresh session, so the patched save is the one loaded.
            GameRun run = new GameRun(data);

            // With no card owned yet, an empty slot opens the collection: every card gray, by series.
            run.Do("click MainMenuForm/" + Slots + "Card - -1[0]");
            Assert.Equal("Animals", run.Shown("PreviewHaveCardForm", Series + "[0]/m_SeriesName"));
            // Series and the cards inside a series are both indexed from 0, so Series[2] item [1]
            // is the second card of the third series.
            Assert.Equal("Lion", run.Shown("PreviewHaveCardForm", Series + "[0]/m_Content/m_CardItemTmp[0]/m_CardName"));
            Assert.Equal("Space", run.Shown("PreviewHaveCardForm", Series + "[2]/m_SeriesName"));
            Assert.Equal("Rocket", run.Shown("PreviewHaveCardForm", Series + "[2]/m_Content/m_CardItemTmp[1]/m_CardName"));
            // Nothing is owned yet, so no icon in the preview matches any LightIconPath from the
            // table.
            Assert.Empty(LitCards(run));
            run.Do("click PreviewHaveCardForm/m_MoreCardBtn");
            Assert.Equal("2", run.Shown("CardShopForm", "m_DiamondNum"));
            Assert.Equal("1", run.Shown("CardShopForm", "m_Price"));

            // A draw on the path that started at an empty slot fills that slot, so exactly one
            // slot now holds a card id. Its table row gives the expected name (column 1) and
            // output count (column 6).
            run.Do("click CardShopForm/m_BuyBtn");
            int id = SlotCards(run).Single();
            string[] card = Cards.Single(c => c[0] == id.ToString());
            Assert.Equal(card[1], run.Shown("LookOverCardForm", "m_Subject"));
            Assert.Equal(card[6], run.Shown("LookOverCardForm", "m_CurrencyNum"));
            // One diamond is spent: both the shop counter and the main menu counter drop from 2 to
            // 1.
            Assert.Equal("1", run.Shown("CardShopForm", "m_DiamondNum"));
            Assert.Equal("1", run.Shown("MainMenuForm", "m_DimandText"));
            run.Do("click LookOverCardForm/m_BackBtn", "click CardShopForm/m_CloseBtn");
            // After the shop closes, the preview lists exactly the drawn card's light icon (column
            // 3).
            Assert.Equal(new[] { card[3] }, LitCards(run));
            run.Do("click PreviewHaveCardForm/m_BackBtn");

            // The longest output time is two hours. Collect pays OutputNum of OutputType (1 lives,
            // 2 diamonds, 3 coins) and starts the timer again.
            string slot = Slots + "Card - " + id + "/m_Text";
            // Until the output time runs out, the slot shows a countdown in hh:mm:ss form.
            Assert.Matches(@"^\d\d:\d\d:\d\d$", run.Shown("MainMenuForm", slot));
            // Waiting 7200 seconds covers the longest output time, so the slot is ready whichever
            // card was drawn.
            run.Do("wait 7200");
            Assert.Equal("Collect", run.Shown("MainMenuForm", slot));
            // OutputType is 1-based, so type 2 maps to index 1, m_DimandText.
            string counter = new[] { "m_LifeText", "m_DimandText", "m_CoinText" }[int.Parse(card[5]) - 1];
            int before = int.Parse(run.Shown("MainMenuForm", counter));
            run.Do("click MainMenuForm/" + Slots + "Card - " + id);
            // The counter grows by exactly OutputNum; for a diamond card it goes from 1 to 1 +
            // OutputNum.
            Assert.Equal(before + int.Parse(card[6]), int.Parse(run.Shown("MainMenuForm", counter)));
            Assert.Matches(@"^\d\d:\d\d:\d\d$", run.Shown("MainMenuForm", slot));
        }

        /// <summary>
        /// Two draws from the menu's shop, then the picker fills a slot and Replace swaps in the
        /// other card. A restart must keep the slot's card, its remaining time and the whole
        /// collection.
        /// </summary>
        [Fact]
        public void ReplacePutsAnOwnedCardOutsideTheSlotsInTheSlotAndSlotsAndCardsAreKeptAfterRestart()
        {
            string data = NewDataPath();
            new GameRun(data).Do("quit");
            GameRun.EditSave(data, "Answer.PlayerInfo0", "\"Dimand\":0", "\"Dimand\":2");
            GameRun run = new GameRun(data);

            // Two draws from the menu's shop: two different cards, no slot filled.
            run.Do("click MainMenuForm/m_MoreCardsBtn", "click CardShopForm/m_BuyBtn");
            // Draws from the menu's shop show the card in LookOverCardForm but, unlike the slot
            // path, leave every slot empty.
            string first = run.Shown("LookOverCardForm", "m_Subject");
            run.Do("click LookOverCardForm/m_BackBtn", "click CardShopForm/m_BuyBtn");
            string second = run.Shown("LookOverCardForm", "m_Subject");
            // Two draws with two diamonds must give two different cards.
            Assert.NotEqual(first, second);
            run.Do("click LookOverCardForm/m_BackBtn", "click CardShopForm/m_CloseBtn");
            Assert.Empty(SlotCards(run));

            // An empty slot now opens the picker of both; the picked card goes into the slot.
            run.Do("click MainMenuForm/" + Slots + "Card - -1[0]");
            // The picker has a button for each offered card; the button at index 2 having an m_Num
            // shows that both drawn cards are offered.
            Assert.NotNull(run.Shown("SelectHaveCardForm", "m_TemplateCardButton[2]/m_Num"));
            run.Do("click SelectHaveCardForm/m_TemplateCardButton[1]");
            // The picked card goes into the clicked slot, so exactly one slot is filled.
            int placed = SlotCards(run).Single();

            // Replace lists only the card not in a slot.
            run.Do("click MainMenuForm/" + Slots + "Card - " + placed, "click LookOverCardForm/m_ReplaceBtn");
            // Index 1 is present and index 2 is gone, so the card already in the slot is left out
            // and one candidate remains.
            Assert.NotNull(run.Shown("SelectHaveCardForm", "m_TemplateCardButton[1]/m_Num"));
            Assert.Null(run.Shown("SelectHaveCardForm", "m_TemplateCardButton[2]/m_Num"));
            run.Do("click SelectHaveCardForm/m_TemplateCardButton[1]");
            int replaced = SlotCards(run).Single();
            // The placed and replacing ids, turned into names, must be exactly the two drawn cards
            // in some order. This also proves Replace swapped in the other card.
            Assert.Equal(new[] { first, second }.OrderBy(n => n), new[] { placed, replaced }.Select(Name).OrderBy(n => n));

            // A minute passes so the timer has moved before it is read.
            run.Do("wait 60");
            int left = Seconds(run.Shown("MainMenuForm", Slots + "Card - " + replaced + "/m_Text"));
            run.Do("quit");

            // The slot keeps its card and the time it had left; the collection keeps both cards.
            GameRun again = new GameRun(data);
            // The restored main menu shows the replacing card in the only filled slot.
            Assert.Equal(new[] { replaced }, SlotCards(again));
            int restored = Seconds(again.Shown("MainMenuForm", Slots + "Card - " + replaced + "/m_Text"));
            // After the restart the time left may only have dropped, by at most 10 seconds; for
            // example, 7140 read before quitting allows 7130 to 7140.
            Assert.InRange(restored, left - 10, left);
            again.Do("click MainMenuForm/m_MyCardsBtn");
            // Each lit icon is mapped back through LightIconPath to its card name, and those names
            // must be the two drawn names.
            Assert.Equal(new[] { first, second }.OrderBy(n => n), LitCards(again).Select(p => Cards.Single(c => c[3] == p)[1]).OrderBy(n => n));
        }

        /// <summary>
        /// With no diamonds a draw opens the diamond offer; with every card owned a draw shows a
        /// dialog. The final counters show that only the one successful draw was paid.
        /// </summary>
        [Fact]
        public void ADrawWithoutADiamondOrWithoutAnUnownedCardSpendsNothing()
        {
            string data = NewDataPath();
            // A fresh save holds 0 diamonds, the value the other tests patch, so the buy opens the
            // offer instead of drawing.
            GameRun run = new GameRun(data);
            run.Do("click MainMenuForm/m_MoreCardsBtn", "click CardShopForm/m_BuyBtn");
            Assert.Equal("More Diamonds", run.Shown("AdvertiseForm", "m_TitleText"));
            // No card detail form opens, so no draw took place.
            Assert.False(run.IsOpen("LookOverCardForm"));
            run.Do("quit");

            // Every card owned, in a save older than the table's last row (Rocket).
            GameRun.EditSave(data, "Answer.GameAllCards", "false", "true");
            // Cuts the GameAllCards entry from its last element to the end and puts "]" in its
            // place, dropping the final card from the save.
            GameRun.EditSave(data, "Answer.GameAllCards", @",""\{[^{]*$", "]");
            // Two diamonds, so the second buy is not stopped by the price.
            GameRun.EditSave(data, "Answer.PlayerInfo0", "\"Dimand\":0", "\"Dimand\":2");
            run = new GameRun(data);

            // The new row joins the collection unowned, so it is the one card left to draw.
            run.Do("click MainMenuForm/m_MoreCardsBtn", "click CardShopForm/m_BuyBtn");
            // The single unowned card is the one drawn.
            Assert.Equal("Rocket", run.Shown("LookOverCardForm", "m_Subject"));
            run.Do("click LookOverCardForm/m_BackBtn", "click CardShopForm/m_BuyBtn");
            Assert.Equal("You already own every card; there is no new card to draw.", run.Shown("DialogForm", "m_MessageText"));
            Assert.False(run.IsOpen("LookOverCardForm"));
            // Only the first draw was paid: 2 diamonds went down to 1, and the refused second draw
            // left them there.
            Assert.Equal("1", run.Shown("CardShopForm", "m_DiamondNum"));
            Assert.Equal("1", run.Shown("MainMenuForm", "m_DimandText"));
        }

        /// <summary>
        /// The ids of the cards in the main menu's slots, in slot order.
        /// </summary>
        private static int[] SlotCards(GameRun run)
        {
            // Each slot's text appears in Screen as "Card - <id>/m_Text:". Empty slots carry -1,
            // which \d+ cannot match because of the minus sign, so only filled slots are returned.
            return Regex.Matches(run.Screen, @"Card - (\d+)/m_Text:").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        }

        /// <summary>
        /// The light icons (owned cards) PreviewHaveCardForm shows.
        /// </summary>
        private static string[] LitCards(GameRun run)
        {
            // Screen is split into sections headed by lines starting with "=="; this keeps the
            // text from the preview's header on.
            string preview = run.Screen.Substring(run.Screen.IndexOf("== PreviewHaveCardForm"));
            // Searching from index 1 skips the section's own header. Appending "\n==" guarantees a
            // match when the preview is the last section, so the cut ends at the next header or at
            // the end.
            preview = preview.Substring(0, (preview + "\n==").IndexOf("\n==", 1));
            // Only icons that are some card's LightIconPath count; gray icons and any other images
            // are dropped.
            return Regex.Matches(preview, @"m_CardImage: <([^>]+)>").Select(m => m.Groups[1].Value).Where(p => Cards.Any(c => c[3] == p)).ToArray();
        }

        /// <summary>
        /// Looks up a card's name (column 1) by id; Single throws unless exactly one row has that
        /// id.
        /// </summary>
        private static string Name(int id)
        {
            return Cards.Single(c => c[0] == id.ToString())[1];
        }

        private static int Seconds(string time)
        {
            // Parses hh:mm:ss text; for example, "01:59:00" gives 7140.
            return (int)TimeSpan.Parse(time).TotalSeconds;
        }
    }
}
