namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    /// <summary>
    /// The lines of a channel chart: the values, or the minima or maxima of averaged samples.
    /// </summary>
    public enum ChanByChanFastLineTypeEnum
    {
        Std,
        Min,
        Max
    }

    /// <summary>
    /// A line of a channel-by-channel chart.
    /// </summary>
    public class ChanByChanFastLineRenderableSeries : CommonFastLineRenderableSeries
    {
        /// <summary>
        /// Which of the three lines this series draws; Std by default.
        /// </summary>
        public ChanByChanFastLineTypeEnum ChanByChanFastLineType { get; set; }
    }
}
