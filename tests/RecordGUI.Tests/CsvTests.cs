/*
 * Writes the table rows of an RSLogger record to a temp file through ConvertRecordDataTypeToCSV
 * and CsvFileWriter, then checks the CSV text line by line.
 */
using System.Globalization;
using System.IO;
using Melvitia.ReadWriteCsv;
using Melvitia.Record.RecordDataTypes.Calculate;
using Melvitia.Record.RecordGUI.Models.RSLogger;
using Xunit;
using static RecordGUI.Tests.TestRecords;
using VisionData = Melvitia.VisionDataModel.VisionDataModel;

namespace RecordGUI.Tests
{
    public class CsvTests
    {
        [Fact]
        public void TableRows_AreWrittenAsCsv()
        {
            // Invariant culture fixes the decimal point and date format that the expected lines
            // rely on. This setter changes the culture of the current thread only.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var record = RSLogger();
            // A title holding a comma and quotes tests CSV quoting: the field is wrapped in quotes
            // and each inner quote is doubled, as lines[2] expects.
            record.Channels[1].StateHTitle = "Open, \"wide\"";
            var model = new RecordRSLoggerModel(record, "rs.rec", new VisionData());
            var path = Path.GetTempFileName();

            using (var writer = new CsvFileWriter(path))
            {
                foreach (CsvRow row in ConvertRecordDataTypeToCSV.Decode(model.FilteredRecordData))
                    writer.WriteRow(row);
            }

            var lines = File.ReadAllLines(path);
            File.Delete(path);
            // The file holds a header and four rows. The interruption row leaves the value columns
            // empty and fills only the last column.
            Assert.Equal(5, lines.Length);
            Assert.Equal("Date and time,T1 [C],D1,Interruptions", lines[0]);
            Assert.Equal("05.01.2026 10:00:00,20.0,Closed,", lines[1]);
            Assert.Equal("05.01.2026 10:01:00,21.0,\"Open, \"\"wide\"\"\",", lines[2]);
            Assert.Equal("05.01.2026 10:01:30,,,Power off", lines[3]);
        }
    }
}
