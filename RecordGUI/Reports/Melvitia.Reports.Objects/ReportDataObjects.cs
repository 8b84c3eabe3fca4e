using System.Drawing;

namespace Melvitia.Reports.Objects
{
    /// <summary>One chart of ReportCharts: its title and its image.</summary>
    public class ReportChartDataObject
    {
        public ReportChartDataObject(string title, Image image)
        {
            Title = title;
            Image = image;
        }

        /// <summary>
        /// Printed as the heading directly above the image.
        /// </summary>
        internal string Title { get; }

        internal Image Image { get; }
    }

    /// <summary>One page image of ReportImages.</summary>
    public class ReportImageDataObject
    {
        public ReportImageDataObject(Image image)
        {
            Image = image;
        }

        /// <summary>
        /// Scaled to fit one whole page.
        /// </summary>
        internal Image Image { get; }
    }
}
