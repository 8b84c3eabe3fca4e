/*
 * Builds the statistics report in one ReportDocument. Import writes the title, the header fields
 * from info, the analog statistics and then the binary statistics, in that order. Show,
 * ExportToAdobe, ExportToExcel and Dispose only forward to the document.
 */
using System;
using System.Collections.Generic;
using Melvitia.Record.RecordDataTypes.StatisticsModels;
using Melvitia.Reports.Code;
using Melvitia.Reports.Code.Final.Common.Settings;

namespace Melvitia.Reports
{
    /// <summary>The statistics report: the header fields, the analog and the binary statistics.</summary>
    public class ReportStats : IDisposable
    {
        private readonly ReportDocument document = new ReportDocument();

        public void Import(string title, ParamsInfoRecord info, IEnumerable<AnalogStatisticsChannel> analog, IEnumerable<BinaryStatisticsChannel> binary)
        {
            document.AddTitle(title);
            info.AddTo(document);
            document.AddAnalogStatistics(analog);
            document.AddBinaryStatistics(binary);
        }

        public void Show() => document.Show();

        public void ExportToAdobe(string folder, string name) => document.ExportToAdobe(folder, name);

        public void ExportToExcel(string folder, string name) => document.ExportToExcel(folder, name);

        public void Dispose() => document.Dispose();
    }
}
