using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Melvitia.ReadWriteCsv
{
    /// <summary>
    /// One row of a CSV file.
    /// </summary>
    public class CsvRow : List<string>
    {
    }

    /// <summary>
    /// Writes rows to a CSV file, comma separated.
    /// </summary>
    public class CsvFileWriter : StreamWriter
    {
        /// <summary>
        /// StreamWriter's defaults: UTF-8 encoding, and an existing file is overwritten.
        /// </summary>
        public CsvFileWriter(string path) : base(path)
        {
        }

        public void WriteRow(CsvRow row)
        {
            WriteLine(string.Join(",", row.Select(Quote)));
        }

        private static string Quote(string value)
        {
            // Only fields with a comma, a quote or a line break are quoted, with inner quotes
            // doubled: a"b gives "a""b". A null value throws.
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
