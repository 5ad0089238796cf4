using System.Globalization;
using GameFramework.DataTable;

namespace MyGame
{
    /// <summary>
    /// One UI sound from the UISound table: its asset, priority and volume in the UISound group.
    /// </summary>
    public class DRUISound : IDataRow
    {
        public int Id { get; private set; }
        public string AssetName { get; private set; }
        public int Priority { get; private set; }
        public float Volume { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            AssetName = columns[index++];
            Priority = int.Parse(columns[index++]);
            Volume = float.Parse(columns[index++], CultureInfo.InvariantCulture);
        }
    }
}
