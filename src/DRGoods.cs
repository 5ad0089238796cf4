using System.Globalization;
using GameFramework.DataTable;

namespace MyGame
{
    /// <summary>
    /// One shop item from the Goods table: type (1 right answers, 2 lives, 3 diamonds, 4 coins,
    /// 5 headwear), amount, price (PayType 1 = dollars) and the store product id.
    /// </summary>
    public class DRGoods : IDataRow
    {
        public int Id { get; private set; }
        public int Type { get; private set; }
        public int Num { get; private set; }
        public int PayType { get; private set; }
        public float PayNum { get; private set; }
        public string PayCode { get; private set; }
        public string IconPath { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            Type = int.Parse(columns[index++]);
            Num = int.Parse(columns[index++]);
            PayType = int.Parse(columns[index++]);
            PayNum = float.Parse(columns[index++], CultureInfo.InvariantCulture);
            PayCode = columns[index++];
            IconPath = columns[index++];
        }
    }
}
