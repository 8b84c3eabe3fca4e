/*
 * Fills a ReportDocument for one record: a header with logo, company, device, period and optional
 * file name, then one section per selected channel. Each section holds a chart, statistics
 * computed here from the samples, optional alarm statistics, a comment, a result line chosen by
 * ConfigChannelChecked.OptionsCode and approval lines. ShowFileName and ConfigChannelChecked are
 * read during Import, so they must be set before it is called. Import only appends, and Show
 * renders the PDF preview. Dispose also frees the logo and the chart images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Record.RecordDataTypes.StatisticsModels;
using Melvitia.Reports.Code;
using Melvitia.Reports.Settings;
using Melvitia.Utils.ConvertUtils;

namespace Melvitia.Reports.ReportTotal
{
    /// <summary>
    /// The full report the user configures: company, device and period, then one section per channel with its chart,
    /// statistics (computed here), alarm statistics, comment, check result and approval.
    /// </summary>
    public class ReportTotal : IDisposable
    {
        /// <summary>
        /// The gas constant is given in kJ/(mol·K) to match an activation energy in kJ/mol.
        /// </summary>
        private const double GasConstant = 0.0083144, CelsiusToKelvinShift = 273.15;

        private readonly ReportDocument document = new ReportDocument();

        public ConfigChannelChecked ConfigChannelChecked { get; } = new ConfigChannelChecked();

        public bool ShowFileName { get; set; }

        public void Import(string title, ParamsGeneral general, ParamsCompany company, ParamsCopyright copyright, ParamsStatistics statistics, Dictionary<string, ParamsChannel> channels, CommonModel data)
        {
            document.Footer = copyright?.ToString();
            document.AddTitle(title);
            // File.Exists is false for a null or empty path. The loaded logo is capped at 60
            // points high and is freed when the document is disposed.
            if (File.Exists(company.LogoPath))
                document.AddImage(Image.FromFile(company.LogoPath), 60);
            document.AddText(company.WebAddress);
            document.AddText(company.Address);
            document.AddLine(true, "Device", data.Header.Device.Description);
            document.AddLine(true, "Serial number", data.Header.Device.SerialNumber.ToString());
            document.AddLine(true, "Period", ReportDocument.Period(data.MinDateTime, data.MaxDateTime));
            // The name comes from the first entry that Values yields. With no channels the value
            // is null and the line is skipped.
            document.AddLine(ShowFileName, "File", channels.Values.FirstOrDefault()?.RecordFileName);

            var columns = data.Header.Device.Columns;
            int sections = 0;
            for (int i = 0; i < columns.Count; i++)
            {
                // Only plain channels found in channels by PropertyNameColumn get a section. Here
                // i is both the column index and the cell index in each data row, whose cell 0
                // holds the time.
                if (!(columns[i] is Channel) || columns[i] is SpecialChannel || !channels.TryGetValue(columns[i].PropertyNameColumn, out var channel))
                    continue;
                // Page breaks go between sections, so the first section follows the header on the
                // same page.
                if (sections++ > 0)
                    document.AddPageBreak();
                document.AddHeading(columns[i].ToString());
                if (channel.Chart != null)
                    document.AddImage(channel.Chart);

                // Only the analog statistics can set this flag, so binary channels never fail on
                // errors.
                bool error = false;
                if (columns[i] is AnalogChannel analog)
                {
                    document.AddAnalogStatistics(new[] { AnalogStatistics(data, i, analog, statistics, out error) });
                }
                else if (columns[i] is BinaryChannel binary)
                    document.AddBinaryStatistics(new[] { BinaryStatistics(data, i, binary) });

                // Only samples that carry alarms are kept. The alarm flag feeds OptionsCode 2 even
                // when alarm statistics are hidden.
                var alarmSamples = Samples<SampleWithAlarms>(data, i).Where(s => s.Sample.ExistAlarms).ToList();
                bool alarm = alarmSamples.Any(s => s.Sample.Alarm1State || s.Sample.Alarm2State);
                if (general.ShowAlarmStatistics && alarmSamples.Count > 0)
                    document.AddTable(new[] { "Alarm", "Duration", "Count" }, new List<object[]>
                    {
                        AlarmStatistics("Alarm 1", alarmSamples, s => s.Alarm1State),
                        AlarmStatistics("Alarm 2", alarmSamples, s => s.Alarm2State)
                    });
                if (!string.IsNullOrEmpty(channel.Comment))
                    document.AddLine(true, "Comment", channel.Comment);
                // Code 1 leaves boxes to tick by hand, 2 derives the result from alarms or errors,
                // and 3 uses the preset result. Any other code writes no result line.
                switch (ConfigChannelChecked.OptionsCode)
                {
                    case 1:
                        document.AddLine(true, "Result", "[   ] Passed      [   ] Failed");
                        break;
                    case 2:
                        document.AddLine(true, "Result", alarm || error ? "Failed (alarm or error in the period)" : "Passed");
                        break;
                    case 3:
                        document.AddLine(true, "Result", channel.Passed ? "Passed" : "Failed");
                        break;
                }
                // Blank underscores leave room for a handwritten name, date and signature.
                document.AddLine(true, "Approved by", string.IsNullOrEmpty(channel.ApprovedBy) ? "________________" : channel.ApprovedBy);
                document.AddLine(true, "Date", "________________      Signature: ________________");
            }
        }

        /// <summary>The samples of a column of the given type with their times.</summary>
        private static List<(DateTime Time, T Sample)> Samples<T>(CommonModel data, int column) where T : class =>
            data.Data.Where(row => column < row.Length && row[column] is T)
                .Select(row => ((row[0] as DateTimeCell).DateTime, row[column] as T)).ToList();

        /// <summary>The same figures as the statistics view: valid samples only, MKT from the activation energy.</summary>
        internal static AnalogStatisticsChannel AnalogStatistics(CommonModel data, int column, AnalogChannel channel, ParamsStatistics statistics, out bool isError)
        {
            // These include invalid samples; only the validity check, the error flag and the
            // sampling interval test see them.
            var samples = Samples<AnalogSample>(data, column);
            var values = samples.Where(s => s.Sample.Value.State == FloatStateEnum.Valid).Select(s => (double)s.Sample.Value.Value).ToList();
            bool isFte = data.Header.Device.Type == Melvitia.Types.DevType.FrostTurt; // 57 with the FTE sensor type is its calibration, not an error
            isError = samples.Any(s => s.Sample.Value.State != FloatStateEnum.Valid
                && !(isFte && s.Sample.Value.State == FloatStateEnum.FTESensorType && s.Sample.Value.Value == 57f));
            // The sampling interval counts as changed when consecutive times differ by more than
            // one distinct step; times 0, 10, 20 and 35 s give steps 10, 10 and 15, which is two
            // values, so true.
            bool sampRateChanged = samples.Zip(samples.Skip(1), (a, b) => b.Time - a.Time).Distinct().Count() > 1;

            // DefaultIfEmpty makes the average, minimum and maximum 0 instead of throwing when no
            // sample is valid; values.Count == 0 flags that case.
            double avg = values.DefaultIfEmpty().Average();
            // Population deviation as the square root of the mean of squares minus the squared
            // mean, clamped at 0 against rounding; values 1 and 3 give 5 − 4 = 1, so 1.
            double std = Math.Sqrt(Math.Max(0, values.Select(v => v * v).DefaultIfEmpty().Average() - avg * avg));
            double energy = statistics.MktActivationEnergy;
            // MKT = −(E/R) / ln(mean of e^(−E/(R·T))), with T in kelvin. Values that do not give a
            // positive kelvin temperature add 0 to the mean. If every value is 25 °C, the mean is
            // e^(−E/(R·298.15)), its logarithm cancels and the result is 298.15 − 273.15 = 25.
            double mkt = -energy / GasConstant / Math.Log(values.Select(v =>
            {
                double kelvin = (statistics.MktInFahrenheit ? 5.0 / 9.0 * (v - 32) : v) + CelsiusToKelvinShift;
                return kelvin > 0 ? Math.Exp(-energy / (GasConstant * kelvin)) : 0;
            }).DefaultIfEmpty().Average()) - CelsiusToKelvinShift;
            // Fahrenheit inputs were converted to Celsius above, so the result is converted back
            // here.
            if (statistics.MktInFahrenheit)
                mkt = 1.8 * mkt + 32;

            return new AnalogStatisticsChannel($"{channel.Description} {channel.QuantityName} {channel.QuantityUnit}", channel.QuantityDecs,
                isError, values.Count == 0, sampRateChanged, (uint)values.Count, values.DefaultIfEmpty().Min(), values.DefaultIfEmpty().Max(), avg, mkt, std);
        }

        /// <summary>The same figures as the statistics view: time in each state, changes and interruptions.</summary>
        private static BinaryStatisticsChannel BinaryStatistics(CommonModel data, int column, BinaryChannel channel)
        {
            // Each interval between two samples goes to the earlier sample's state, or to
            // interrupt time when the later sample is an interrupt, which also skips change
            // counting. Example: on at 0 s, on at 10 s, off at 20 s, interrupt at 30 s gives 20 s
            // on, 10 s interrupted, one change to on (the first sample), one to off and one
            // interrupt.
            var samples = Samples<BinarySample>(data, column);
            TimeSpan on = TimeSpan.Zero, off = TimeSpan.Zero, interrupt = TimeSpan.Zero;
            // The counts are ushort, so they wrap past 65535.
            ushort toOn = 0, toOff = 0, interrupts = 0;
            for (int i = 0; i < samples.Count; i++)
            {
                var sample = samples[i].Sample;
                if (i > 0 && sample.Interrupt)
                {
                    interrupt += samples[i].Time - samples[i - 1].Time;
                    interrupts++;
                    continue;
                }
                if (i > 0)
                {
                    if (samples[i - 1].Sample.State)
                        on += samples[i].Time - samples[i - 1].Time;
                    else
                        off += samples[i].Time - samples[i - 1].Time;
                }
                if (i == 0 || sample.State != samples[i - 1].Sample.State)
                {
                    if (sample.State)
                        toOn++;
                    else
                        toOff++;
                }
            }
            return new BinaryStatisticsChannel($"{channel.Description} {channel.SignalName}", channel.StateHTitle, channel.StateLTitle,
                on, off, interrupt, toOn, toOff, interrupts);
        }

        /// <summary>Time an alarm was on (from each sample in alarm to the next) and how often it came on.</summary>
        private static object[] AlarmStatistics(string name, List<(DateTime Time, SampleWithAlarms Sample)> samples, Func<SampleWithAlarms, bool> state)
        {
            // An alarm counts once per rise; a first sample in alarm also counts. Each interval
            // starting at a sample in alarm adds to the duration. Example: on at 0 s, on at 60 s,
            // off at 120 s, on at 180 s gives 2 rises and 120 s. The samples hold only those
            // carrying alarms, so gaps left by the others fall inside the intervals.
            var duration = TimeSpan.Zero;
            int count = 0;
            for (int i = 0; i < samples.Count; i++)
            {
                if (state(samples[i].Sample) && (i == 0 || !state(samples[i - 1].Sample)))
                    count++;
                if (i > 0 && state(samples[i - 1].Sample))
                    duration += samples[i].Time - samples[i - 1].Time;
            }
            // Days, then hours, minutes and seconds; two minutes read "0.00:02:00".
            return new object[] { name, duration.ToString(@"d\.hh\:mm\:ss"), count.ToString() };
        }

        public void Show() => document.Show();

        public void Dispose() => document.Dispose();
    }
}
