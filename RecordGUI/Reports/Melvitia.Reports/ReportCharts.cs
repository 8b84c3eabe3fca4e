/*
 * Builds the chart report in one ReportDocument. Import writes the title, lets info add its header
 * fields, then adds a heading and an image for each chart in list order. Show, ExportToAdobe and
 * Dispose only forward to that document, so they act on whatever Import has added.
 */
using System;
using System.Collections.Generic;
using Melvitia.Reports.Code;
using Melvitia.Reports.Code.Final.Common.Settings;
using Melvitia.Reports.Objects;

namespace Melvitia.Reports
{
    /// <summary>The chart report: the header fields, then each chart under its title.</summary>
    public class ReportCharts : IDisposable
    {
        private readonly ReportDocument document = new ReportDocument();

        public void Import(string title, ParamsInfoCharts info, List<ReportChartDataObject> charts)
        {
            document.AddTitle(title);
            info.AddTo(document);
            foreach (var chart in charts)
            {
                document.AddHeading(chart.Title);
                document.AddImage(chart.Image);
            }
        }

        public void Show() => document.Show();

        public void ExportToAdobe(string folder, string name) => document.ExportToAdobe(folder, name);

        public void Dispose() => document.Dispose();
    }
}
