/*
 * Parses one tab-separated row of the QuestionQueue table into nine fields, read in column order.
 * AnswerData takes Type as the subject, copies the title and options, and adds 1 to CorrectId to
 * match the 1-based answer buttons.
 */
using GameFramework.DataTable;

namespace MyGame
{
    /// <summary>
    /// One quiz question from the QuestionQueue table: language, subject, text, four options and
    /// the 0-based index of the right option.
    /// </summary>
    public class DRQuestionQueue : IDataRow
    {
        public int Id { get; private set; }
        public int Language { get; private set; }
        public int Type { get; private set; }
        public string Title { get; private set; }
        public string A { get; private set; }
        public string B { get; private set; }
        public string C { get; private set; }
        public string D { get; private set; }
        public int CorrectId { get; private set; }

        public void ParseDataRow(string dataRowText)
        {
            // A row with fewer than nine columns throws IndexOutOfRangeException; non-integer
            // numeric columns throw FormatException.
            string[] columns = dataRowText.Split('\t');
            int index = 0;
            Id = int.Parse(columns[index++]);
            Language = int.Parse(columns[index++]);
            Type = int.Parse(columns[index++]);
            Title = columns[index++];
            A = columns[index++];
            B = columns[index++];
            C = columns[index++];
            D = columns[index++];
            // 0-based, so 2 means option C, which AnswerData turns into 3.
            CorrectId = int.Parse(columns[index++]);
        }
    }
}
