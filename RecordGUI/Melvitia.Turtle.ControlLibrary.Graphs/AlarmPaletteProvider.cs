using System;
using System.Collections.Generic;
using System.Windows.Media;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    /// <summary>
    /// Colours the points of a line that lie in one of its alarm ranges.
    /// </summary>
    public class AlarmPaletteProvider : IPaletteProvider
    {
        private static readonly Color AlarmColor = System.Windows.Media.Colors.Red;

        /// <summary>The alarm ranges of the line, in time order.</summary>
        public List<AlarmRange> AlarmRanges { get; } = new List<AlarmRange>();

        /// <param name="flag">The callers pass false; nothing reads it.</param>
        public AlarmPaletteProvider(bool flag)
        {
        }

        /// <summary>
        /// The alarm colour when the point's time (x in ticks) lies in [start, end) of a range
        /// (an open range has no end); otherwise null, the line's own colour.
        /// </summary>
        public Color? GetColor(IRenderableSeries series, double xValue, double yValue)
        {
            // The chart's x values are DateTime ticks; the cast drops any fraction of a tick.
            DateTime x = new DateTime((long)xValue);
            // The first matching range wins; every range gives the same colour, so their order
            // only changes how long the search takes.
            foreach (AlarmRange range in AlarmRanges)
            {
                // A range without a start time never colours a point.
                if (range.StartPoint.X.HasValue && range.StartPoint.X.Value <= x &&
                    (!range.EndPoint.X.HasValue || x < range.EndPoint.X.Value))
                {
                    return AlarmColor;
                }
            }
            return null;
        }
    }
}
