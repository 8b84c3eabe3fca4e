/*
 * Serves a list of object-array rows as an items provider. FetchCount returns the number of rows,
 * and FetchRange turns each requested row into a dictionary keyed by StrConst.FixPropNameColumn
 * plus the cell index.
 */
using System.Collections.Generic;
using System.Linq;
using Melvitia.Record.RecordGUI.Constants;

namespace Melvitia.Record.RecordGUI.RecordDataGrid.ViewModels
{
    /// <summary>
    /// Serves the rows of a table as dictionaries keyed by the columns' property names ("Column{n}").
    /// </summary>
    public class CellProvider : IItemsProvider<IDictionary<string, object>>
    {
        private readonly List<object[]> rows;

        public CellProvider(List<object[]> rows)
        {
            this.rows = rows;
        }

        public int FetchCount()
        {
            return rows.Count;
        }

        public IList<IDictionary<string, object>> FetchRange(int startIndex, int count)
        {
            // For example, a 2-cell row gives the keys prefix+0 and prefix+1. Near or past the
            // end, Skip and Take return fewer rows or none.
            return rows.Skip(startIndex).Take(count)
                       .Select(row => (IDictionary<string, object>)Enumerable.Range(0, row.Length)
                                                                               .ToDictionary(i => StrConst.FixPropNameColumn + i, i => row[i]))
                       .ToList();
        }
    }
}
