using System.Collections.Generic;
using System.Linq;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.ReadWriteCsv;

namespace Melvitia.Record.RecordDataTypes.Calculate
{
    /// <summary>
    /// The record's table as CSV rows.
    /// </summary>
    public static class ConvertRecordDataTypeToCSV
    {
        /// <summary>
        /// First the column titles, then one row per table row with each cell's text ("" for no cell).
        /// </summary>
        public static List<CsvRow> Decode(CommonModel data)
        {
            var result = new List<CsvRow>();
            var header = new CsvRow();
            // Column titles come from each column's ToString.
            header.AddRange(data.Header.Device.Columns.Select(c => c.ToString()));
            result.Add(header);
            foreach (object[] row in data.Data)
            {
                var csvRow = new CsvRow();
                // Every row gets CountColumns cells: short rows are padded with "" and longer ones
                // are cut.
                for (int i = 0; i < data.CountColumns; i++)
                    csvRow.Add(i < row.Length && row[i] != null ? row[i].ToString() : string.Empty);
                result.Add(csvRow);
            }
            return result;
        }
    }
}
