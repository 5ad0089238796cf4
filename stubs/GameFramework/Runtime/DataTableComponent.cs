// Replacement for UnityGameFramework.Runtime.DataTableComponent (written from this project's calls): data tables read from tab-separated text files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GameFramework;
using GameFramework.DataTable;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Loads DataTables/{name}.txt from the program's folder: every line that is not empty and does not start
    /// with '#' becomes a row through the row class's own ParseDataRow.
    /// </summary>
    public sealed class DataTableComponent : GameFrameworkComponent
    {
        private readonly Dictionary<Type, object> m_DataTables = new Dictionary<Type, object>();

        /// <summary>
        /// The loaded table of rows T, or null when it was not loaded.
        /// </summary>
        public IDataTable<T> GetDataTable<T>() where T : class, IDataRow
        {
            object dataTable;
            return m_DataTables.TryGetValue(typeof(T), out dataTable) ? (IDataTable<T>)dataTable : null;
        }

        public void LoadDataTable<T>(string dataTableName) where T : class, IDataRow, new()
        {
            // The table is read synchronously from a local text file, and a missing file throws at
            // once; Game Framework's own component loads data tables asynchronously through its
            // resource system.
            string path = Path.Combine(AppContext.BaseDirectory, "DataTables", dataTableName + ".txt");
            if (!File.Exists(path))
            {
                throw new GameFrameworkException("Data table file '" + path + "' does not exist.");
            }

            DataTable<T> dataTable = new DataTable<T>(dataTableName);
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                T dataRow = new T();
                dataRow.ParseDataRow(line);
                dataTable.Add(dataRow);
            }

            // Tables are keyed by row type alone, so loading a second table with the same row type
            // replaces the first, and GetDataTable<T> returns only the most recently loaded table
            // of that type.
            m_DataTables[typeof(T)] = dataTable;
        }

        /// <summary>
        /// Rows in file order, with an index by Id.
        /// </summary>
        private sealed class DataTable<T> : IDataTable<T> where T : class, IDataRow
        {
            private readonly List<T> m_Rows = new List<T>();
            private readonly Dictionary<int, T> m_RowsById = new Dictionary<int, T>();

            public DataTable(string name)
            {
                Name = name;
            }

            public string Name
            {
                get;
                private set;
            }

            public int Count
            {
                get
                {
                    return m_Rows.Count;
                }
            }

            public void Add(T dataRow)
            {
                if (m_RowsById.ContainsKey(dataRow.Id))
                {
                    throw new GameFrameworkException("Data table '" + Name + "' has row id " + dataRow.Id + " twice.");
                }

                m_Rows.Add(dataRow);
                m_RowsById.Add(dataRow.Id, dataRow);
            }

            public T GetDataRow(int id)
            {
                T dataRow;
                return m_RowsById.TryGetValue(id, out dataRow) ? dataRow : null;
            }

            public bool HasDataRow(int id)
            {
                return m_RowsById.ContainsKey(id);
            }

            public T[] GetAllDataRows()
            {
                return m_Rows.ToArray();
            }

            public T[] GetAllDataRows(Predicate<T> condition)
            {
                if (condition == null)
                {
                    throw new GameFrameworkException("Condition is invalid.");
                }

                return m_Rows.FindAll(condition).ToArray();
            }

            public IEnumerator<T> GetEnumerator()
            {
                return m_Rows.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
