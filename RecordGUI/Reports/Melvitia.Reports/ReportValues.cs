/*
 * Turns a record's grid model into the table report. Each device column gives one caption, and
 * Cell converts each row cell by cell into a report value. ConfigAlarms and ConfigStates are read
 * while Import runs, so set them before calling it.
 */
using System;
using System.Linq;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Reports.Code;
using Melvitia.Reports.Code.Final.Common.Settings;
using Melvitia.Reports.Settings;
using Melvitia.Utils.ConvertUtils;

namespace Melvitia.Reports
{
    /// <summary>The table report: the header fields and the rows of a record, as in the grid.</summary>
    public class ReportValues : IDisposable
    {
        private readonly ReportDocument document = new ReportDocument();

        public ConfigAlarms ConfigAlarms { get; } = new ConfigAlarms();

        public ConfigStates ConfigStates { get; } = new ConfigStates();

        public void Import(string title, ParamsInfoRecord info, CommonModel data)
        {
            // a page holds about 40 rows of 5 channels
            document.SetPaper(210, 297, true);
            document.AddTitle(title);
            info.AddTo(document);

            // The device's column list sets both the number of captions and the width of every
            // output row.
            var columns = data.Header.Device.Columns;
            var captions = new string[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                captions[i] = columns[i].ToString();
                // The GSM suffix is added only to ULoggerSpecialChannel columns, and only when the
                // record has GSM errors.
                if (columns[i] is ULoggerSpecialChannel && data.HasGSMErrors)
                    captions[i] += " GSM";
                // The property pattern matches only Channel columns whose ExistAlarms is true.
                if (ConfigAlarms.EnabledHeaderTitles && columns[i] is Channel { ExistAlarms: true })
                    captions[i] += " (A1 A2)";
            }
            // Each row is cut or padded to the column count. For example, with 5 columns a 3-cell
            // row gets two null cells, and Cell(null) falls to the default branch and returns
            // null.
            var rows = data.Data.Select(row => columns.Select((_, i) => Cell(i < row.Length ? row[i] : null)).ToArray()).ToList();
            document.AddTable(captions, rows);
        }

        private object Cell(object cell)
        {
            object value;
            switch (cell)
            {
                case DateTimeCell dateTimeCell:
                    // Time cells return here, so they never get alarm marks.
                    return dateTimeCell.DateTime;
                // An analog value that is not Valid falls to the default branch and is written as
                // its text.
                case AnalogSample analog when analog.Value.State == FloatStateEnum.Valid:
                    value = new ReportNumber(analog.Value.Value, analog.QuantityDecs, analog.ToString());
                    break;
                // with PresentationStates.Text the cell's text is its state title
                case BinarySample binary when ConfigStates.Presentation == PresentationStates.Numeric:
                    // A binary state becomes the number 1 or 0 with no decimals. With Text
                    // presentation it falls to the default branch.
                    value = new ReportNumber(binary.State ? 1 : 0, 0, binary.State ? "1" : "0");
                    break;
                default:
                    value = cell?.ToString();
                    break;
            }
            // Marks are added only when they are enabled and the sample itself reports alarms.
            // value may be a ReportNumber or a string at this point.
            if (ConfigAlarms.Enabled && cell is SampleWithAlarms sample && sample.ExistAlarms)
            {
                if (ConfigAlarms.Presentation == PresentationAlarms.BinaryFlags)
                    return $"{value} {(sample.Alarm1State ? 1 : 0)} {(sample.Alarm2State ? 1 : 0)}";
                return new ReportMarkedCell(value, sample.Alarm1State, sample.Alarm2State);
            }
            return value;
        }

        public void Show() => document.Show();

        public void ExportToAdobe(string folder, string name) => document.ExportToAdobe(folder, name);

        public void ExportToExcel(string folder, string name) => document.ExportToExcel(folder, name);

        public void Dispose() => document.Dispose();
    }
}
