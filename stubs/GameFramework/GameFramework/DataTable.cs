// Replacement for the Game Framework's data table interfaces (written from this project's calls): IDataRow, IDataTable<T>.
using System;
using System.Collections.Generic;

namespace GameFramework.DataTable
{
    /// <summary>
    /// A row of a data table; parses itself from one line of the table's text file.
    /// </summary>
    public interface IDataRow
    {
        int Id
        {
            get;
        }

        void ParseDataRow(string dataRowText);
    }

    /// <summary>
    /// A loaded data table: rows in file order, looked up by Id.
    /// </summary>
    public interface IDataTable<T> : IEnumerable<T> where T : class, IDataRow
    {
        string Name
        {
            get;
        }

        int Count
        {
            get;
        }

        T GetDataRow(int id);

        bool HasDataRow(int id);

        T[] GetAllDataRows();

        T[] GetAllDataRows(Predicate<T> condition);
    }
}
