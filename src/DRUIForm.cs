using GameFramework.DataTable;

namespace MyGame
{
    /// <summary>
    /// One UI form from the UIForm table (Id = UIFormId): its asset, its UI group and whether
    /// several instances may be open at once.
    /// </summary>
    public class DRUIForm : IDataRow
    {
        public int Id { get; private set; }
        public string AssetName { get; private set; }
        public string UIGroupName { get; private set; }
        public bool AllowMultiInstance { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            AssetName = columns[index++];
            UIGroupName = columns[index++];
            AllowMultiInstance = bool.Parse(columns[index++]);
        }
    }
}
