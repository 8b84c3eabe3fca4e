using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    /// <summary>
    /// A chart line of a channel, with the channel's unit and decimals for its value labels.
    /// </summary>
    public class CommonFastLineRenderableSeries : FastLineRenderableSeries
    {
        public string Unit { get; set; }
        /// <summary>
        /// Null when the channel gives no number of decimals.
        /// </summary>
        public byte? QuantityDecs { get; set; }
    }
}
