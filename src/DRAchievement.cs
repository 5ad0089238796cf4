/*
 * Turns one tab-separated text row of the Achievement table into typed, read-only properties;
 * ParseDataRow fills them all at once, column by column in a fixed order, so the properties hold
 * meaningful values only after it has run.
 */
using GameFramework.DataTable;

namespace MyGame
{
    /// <summary>
    /// One achievement from the Achievement table: its kind (csAchievementType 1..11), the
    /// target number and the award (AwardType 1 = coins).
    /// </summary>
    public class DRAchievement : IDataRow
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public int Type { get; private set; }
        public int Num { get; private set; }
        public int AwardType { get; private set; }
        public int AwardNum { get; private set; }
        public string IconPath { get; private set; }
        public string GrayIconPath { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            // The index walks the columns in file order, so reordering these assignments shifts
            // every later field; a row with fewer than eight columns throws, while extra columns
            // are ignored.
            int index = 0;
            // A non-numeric Id, Type, Num, AwardType or AwardNum cell makes int.Parse throw a
            // FormatException.
            Id = int.Parse(columns[index++]);
            Name = columns[index++];
            Type = int.Parse(columns[index++]);
            Num = int.Parse(columns[index++]);
            AwardType = int.Parse(columns[index++]);
            AwardNum = int.Parse(columns[index++]);
            IconPath = columns[index++];
            GrayIconPath = columns[index++];
        }
    }
}
