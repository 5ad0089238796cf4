using GameFramework.DataTable;

namespace MyGame
{
    /// <summary>
    /// One first name and one surname from the PlayerName table, drawn for random opponents.
    /// </summary>
    public class DRPlayerName : IDataRow
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Surname { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            Name = columns[index++];
            Surname = columns[index++];
        }
    }
}
