/*
 * Builds a small ULogger record with one analog and one binary channel at three time points, then
 * exports it as table and statistics reports to a temp folder that belongs to one test. PDFs are
 * read back with PdfPig and workbooks with ClosedXML, and the tests look for header fields and row
 * values in that text. PDF text extraction can split or join words, so PdfText strips all
 * whitespace and each expected value is squeezed the same way. Dispose deletes the folder if an
 * export or a test created it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Record.RecordDataTypes.StatisticsModels;
using Melvitia.Record.RecordGUI.Models.ULogger;
using Melvitia.RecordCodecs;
using Melvitia.Reports;
using Melvitia.Reports.Code.Final.Common.Settings;
using Melvitia.Reports.ReportTotal;
using Melvitia.Types;
using UglyToad.PdfPig;
using Xunit;
using static RecordGUI.Tests.TestRecords;

namespace RecordGUI.Tests
{
    /// <summary>The table and statistics reports exported to PDF and xlsx, read back with the same packages.</summary>
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// A path-like name lets AssertHeader check that the hidden file name appears in no export,
        /// either in full or by its stem.
        /// </summary>
        private const string FileName = "/records/cold-room.ulg";
        /// <summary>
        /// The GUID in the name keeps the folders apart, because xUnit creates one class instance
        /// per test.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ReportTests_" + Guid.NewGuid().ToString("N"));
        private readonly RecordULoggerModel model;

        public ReportTests()
        {
            // Analog values 4.5, 5.5 and 9.5 and door states false, true and false give three
            // table rows. The last analog sample also carries alarm 1.
            var recordData = new RecordData(new RecordInfo("Cold room A"), null,
                new List<Device> { new Device { Id = 1, Type = DevType.ULOGGER, Description = "U0141", SerialNumber = 20250117 } },
                new List<Channel> { Analog(1, 1, 1, "Room"), Binary(2, 1, 2, "Door") },
                new List<RecordSample>
                {
                    Value(1, 0, 4.5f), State(2, 0, false),
                    Value(1, 10, 5.5f), State(2, 10, true),
                    Value(1, 20, 9.5f, alarm1: true), State(2, 20, false),
                });
            model = new RecordULoggerModel(recordData, FileName, new Melvitia.VisionDataModel.VisionDataModel());
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>The header fields as the GUI fills them, the file name hidden.</summary>
        private ParamsInfoRecord Info() => new ParamsInfoRecord
        {
            DeviceNameVisible = true,
            DeviceNameValue = model.PreparedRecordData.Header.Device.Description,
            DeviceSerialVisible = true,
            DeviceSerialValue = model.PreparedRecordData.Header.Device.SerialNumber.ToString(),
            RecordFileNameVisible = false,
            RecordFileNameValue = model.SourceFileName,
            RecordDescriptionVisible = true,
            RecordDescriptionValue = model.RecordData.RecordInfo.Description,
            RecordDateTimesVisible = true,
            RecordDateTimeStart = model.FilteredRecordData.MinDateTime,
            RecordDateTimeEnd = model.FilteredRecordData.MaxDateTime,
        };

        /// <summary>
        /// Removes every whitespace character, so text that the PDF layout split across lines still
        /// matches.
        /// </summary>
        private static string Squeeze(string text) => new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());

        private string PdfText(string name)
        {
            // Joins the text of all pages, then squeezes it.
            using (var document = PdfDocument.Open(Path.Combine(folder, name + ".pdf")))
                return Squeeze(string.Concat(document.GetPages().Select(page => page.Text)));
        }

        private List<string> XlsxTexts(string name)
        {
            // Collects the formatted text of every used cell on the first sheet, so values are
            // matched as shown rather than as stored.
            using (var workbook = new XLWorkbook(Path.Combine(folder, name + ".xlsx")))
                return workbook.Worksheet(1).CellsUsed().Select(cell => cell.GetFormattedString()).ToList();
        }

        /// <summary>
        /// Takes a containment check for one export format. The visible device name, serial and
        /// description must appear, while RecordFileNameVisible set to false must keep both the
        /// full file name and its stem out.
        /// </summary>
        private void AssertHeader(Func<string, bool> holds)
        {
            Assert.True(holds("U0141"));
            Assert.True(holds("20250117"));
            Assert.True(holds("Cold room A"));
            Assert.False(holds(FileName));
            Assert.False(holds("cold-room"));
        }

        [Fact]
        public void TableReport_Pdf_HoldsVisibleHeaderFieldsAndEveryRow()
        {
            var data = model.FilteredRecordData;
            using (var report = new ReportValues())
            {
                report.Import("Table", Info(), data);
                report.ExportToAdobe(folder, "cold-room_table");
            }

            string text = PdfText("cold-room_table");
            AssertHeader(value => text.Contains(Squeeze(value)));
            // Three rows, one per sample time. For each row, the time cell and the analog cell
            // must both appear in the PDF text.
            Assert.Equal(3, data.CountRows);
            foreach (object[] row in data.Data)
            {
                Assert.Contains(Squeeze(row[0].ToString()), text);
                Assert.Contains(Squeeze(row[1].ToString()), text);
            }
            // binary states are 0/1 by default, not the state titles
            Assert.DoesNotContain("Open", text);
            Assert.DoesNotContain("Closed", text);
        }

        [Fact]
        public void TableReport_Xlsx_AsTheExcelExportSetsIt_HoldsHeaderAndTypedRows()
        {
            var data = model.FilteredRecordData;
            using (var report = new ReportValues())
            {
                // These settings show alarms as binary flags with header titles and states as
                // text. The analog caption therefore gains the " (A1 A2)" suffix, and each binary
                // cell holds the same text as the cell's ToString.
                report.ConfigAlarms.Enabled = false;
                report.ConfigAlarms.EnabledHeaderTitles = true;
                report.ConfigAlarms.Presentation = Melvitia.Reports.Settings.PresentationAlarms.BinaryFlags;
                report.ConfigStates.Presentation = Melvitia.Reports.Settings.PresentationStates.Text;
                report.Import("Table", Info(), data);
                report.ExportToExcel(folder, "cold-room_table");
            }

            var texts = XlsxTexts("cold-room_table");
            AssertHeader(value => texts.Any(t => t.Contains(value)));
            using (var workbook = new XLWorkbook(Path.Combine(folder, "cold-room_table.xlsx")))
            {
                var sheet = workbook.Worksheet(1);
                // Finds the caption row by the text of the time column; the data rows follow
                // directly below it.
                var captions = sheet.CellsUsed().First(cell => cell.GetString() == data.Header.Device.Columns[0].ToString()).WorksheetRow();
                Assert.Equal(data.Header.Device.Columns[1] + " (A1 A2)", captions.Cell(2).GetString());
                var rows = captions.RowBelow();
                foreach (object[] row in data.Data)
                {
                    // The cells are typed: the time reads back as a date and the analog value as a
                    // number, compared to three decimal places.
                    Assert.Equal(((DateTimeCell)row[0]).DateTime, rows.Cell(1).GetDateTime());
                    Assert.Equal(((AnalogSample)row[1]).Value.Value, rows.Cell(2).GetDouble(), 3);
                    Assert.Equal(row[2].ToString(), rows.Cell(3).GetString());
                    rows = rows.RowBelow();
                }
            }
        }

        [Fact]
        public void StatisticsReport_PdfAndXlsx_HoldEachChannelsValues()
        {
            // The second channel has a count of zero. The check below for three dashes expects a
            // placeholder like that to appear in both exports.
            var analog = new List<AnalogStatisticsChannel>
            {
                new AnalogStatisticsChannel("Room Temperature C", 1, false, false, false, 3, 4.5, 9.5, 6.5, 7.25, 2.16),
                new AnalogStatisticsChannel("Probe Temperature C", 1, true, true, false, 0, 0, 0, 0, 0, 0)
            };
            var binary = new List<BinaryStatisticsChannel>
            {
                new BinaryStatisticsChannel("Door Contact", "Open", "Closed", TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(3), 1, 2, 1)
            };
            using (var report = new ReportStats())
            {
                report.Import("Statistics", Info(), analog, binary);
                report.ExportToAdobe(folder, "cold-room_stat");
                report.ExportToExcel(folder, "cold-room_stat");
            }

            string pdf = PdfText("cold-room_stat");
            var xlsx = XlsxTexts("cold-room_stat");
            // Runs the same checks twice, first against the squeezed PDF text and then against the
            // xlsx cell texts. The xlsx check needs whole-cell equality, not a substring.
            foreach (var holds in new Func<string, bool>[] { value => pdf.Contains(Squeeze(value)), value => xlsx.Contains(value) })
            {
                var room = analog[0];
                foreach (string value in new[] { room.Name, room.Count.ToString(), room.MinValueToString, room.MaxValueToString, room.AvgValueToString, room.MKTValueToString, room.StdValueToString })
                    Assert.True(holds(value), value);
                Assert.True(holds(analog[1].Name));
                Assert.True(holds("---"));
                var door = binary[0];
                // Besides the formatted durations, the state titles, the Interrupt label and the
                // counts 1 and 2 must all appear.
                foreach (string value in new[] { door.Name, "Open", "Closed", "Interrupt", door.OnDuringToString, door.OffDuringToString, door.InteruptDuringToString, "1", "2" })
                    Assert.True(holds(value), value);
            }
        }

        [Fact]
        public void FullReport_ConstantChannel_HasZeroDeviationNotNaN()
        {
            // Three hundred equal readings of 21.3 must give a standard deviation printed as 0.0
            // in F1 format, not NaN.
            var samples = Enumerable.Range(0, 300).Select(minute => (RecordSample)Value(1, minute, 21.3f)).ToList();
            var data = new RecordULoggerModel(new RecordData(new RecordInfo("Constant"), null,
                new List<Device> { new Device { Id = 1, Type = DevType.ULOGGER, Description = "U0141", SerialNumber = 20250117 } },
                new List<Channel> { Analog(1, 1, 1, "Room") }, samples), FileName, new Melvitia.VisionDataModel.VisionDataModel()).PreparedRecordData;
            // The analog column is found by its type, and its index in Columns selects the cells
            // the statistics read. The out value is discarded.
            var channel = data.Header.Device.Columns.OfType<Melvitia.Record.RecordDataTypes.DataGridModels.Columns.AnalogChannel>().Single();

            var statistics = ReportTotal.AnalogStatistics(data, data.Header.Device.Columns.IndexOf(channel), channel, new ParamsStatistics(false, 83.144), out _);

            Assert.Equal(0.0.ToString("F1"), statistics.StdValueToString);
        }

        [Fact]
        public void Export_WriteError_IsAnIOException()
        {
            // A plain file sits where the exporters expect a folder, so writing fails. Both
            // exporters must report this as an IOException or a subclass of it.
            Directory.CreateDirectory(folder);
            string notAFolder = Path.Combine(folder, "file");
            File.WriteAllText(notAFolder, string.Empty);
            using (var report = new ReportValues())
            {
                report.Import("Table", Info(), model.FilteredRecordData);
                Assert.ThrowsAny<IOException>(() => report.ExportToAdobe(notAFolder, "table"));
                Assert.ThrowsAny<IOException>(() => report.ExportToExcel(notAFolder, "table"));
            }
        }
    }
}
