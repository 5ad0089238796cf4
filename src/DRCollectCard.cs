/*
 * Parses one tab-separated row of the CollectCard table into nine fields, read in column order.
 * CollectCardData looks rows up by Id, and its output timer runs for OutputTime seconds.
 */
using GameFramework.DataTable;

namespace MyGame
{
    /// <summary>
    /// One collectable card from the CollectCard table: what it yields (1 lives, 2 diamonds,
    /// 3 coins), how much, how often in seconds, and its series.
    /// </summary>
    public class DRCollectCard : IDataRow
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string LightIconPath { get; private set; }
        public string GrayIconPath { get; private set; }
        public int OutputType { get; private set; }
        public int OutputNum { get; private set; }
        public int OutputTime { get; private set; }
        public int Series { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            // Columns are read left to right by a running index, so the table's column order must
            // match the order of these assignments. A row with fewer than nine columns throws
            // IndexOutOfRangeException, and a non-integer in a numeric column throws
            // FormatException.
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            Name = columns[index++];
            Description = columns[index++];
            LightIconPath = columns[index++];
            GrayIconPath = columns[index++];
            OutputType = int.Parse(columns[index++]);
            OutputNum = int.Parse(columns[index++]);
            // Length of one output cycle in seconds; CollectCardData.Progress reports 1 (finished)
            // when this is 0 or less.
            OutputTime = int.Parse(columns[index++]);
            Series = int.Parse(columns[index++]);
        }
    }
}
