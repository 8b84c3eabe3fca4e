/*
 * Builds the header lines of a report from optional fields. AddTo appends one ReportDocument line
 * per field, and a line is written only when its flag is set and its value is not empty. The
 * subclasses call the base first, so device, serial number and file always come before their own
 * description and period lines.
 */
using System;
using Melvitia.Reports.Code;

namespace Melvitia.Reports.Code.Final.Common.Settings
{
    /// <summary>Header fields shared by the reports; each is printed only when its *Visible flag is set.</summary>
    public abstract class ParamsInfoBase
    {
        public bool DeviceNameVisible { get; set; }
        public string DeviceNameValue { get; set; }
        public bool DeviceSerialVisible { get; set; }
        public string DeviceSerialValue { get; set; }
        public bool RecordFileNameVisible { get; set; }
        public string RecordFileNameValue { get; set; }

        /// <summary>
        /// Lines are appended in call order, so this order is the order printed in the header.
        /// </summary>
        internal virtual void AddTo(ReportDocument document)
        {
            document.AddLine(DeviceNameVisible, "Device", DeviceNameValue);
            document.AddLine(DeviceSerialVisible, "Serial number", DeviceSerialValue);
            document.AddLine(RecordFileNameVisible, "File", RecordFileNameValue);
        }
    }

    /// <summary>Header fields of the table and statistics reports.</summary>
    public class ParamsInfoRecord : ParamsInfoBase
    {
        public bool RecordDescriptionVisible { get; set; }
        public string RecordDescriptionValue { get; set; }
        public bool RecordDateTimesVisible { get; set; }
        public DateTime RecordDateTimeStart { get; set; }
        public DateTime RecordDateTimeEnd { get; set; }

        internal override void AddTo(ReportDocument document)
        {
            // The base lines go first so that the shared device lines open the header.
            base.AddTo(document);
            document.AddLine(RecordDescriptionVisible, "Description", RecordDescriptionValue);
            // Period always returns a non-empty text, so only RecordDateTimesVisible decides.
            // Unset times print as the default DateTime.
            document.AddLine(RecordDateTimesVisible, "Period", ReportDocument.Period(RecordDateTimeStart, RecordDateTimeEnd));
        }
    }

    /// <summary>Header fields of the chart report.</summary>
    public class ParamsInfoCharts : ParamsInfoBase
    {
        public bool ChartsDescriptionVisible { get; set; }
        public string ChartsDescriptionValue { get; set; }

        internal override void AddTo(ReportDocument document)
        {
            base.AddTo(document);
            document.AddLine(ChartsDescriptionVisible, "Description", ChartsDescriptionValue);
        }
    }
}
