/*
 * Supplies the chart's new viewport ranges on each recalculation. When auto-ranging, the X axis
 * jumps to its full data range, and the Y axis refits to the current render pass only under
 * permanent auto-range. In every other case both axes keep their visible range.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs
{
    public class AllInOneViewPortManager : ViewportManagerBase
    {
        protected override IRange OnCalculateNewXRange(IAxis xAxis)
        {
            if(xAxis.AutoRange == AutoRange.Always || xAxis.AutoRange == AutoRange.Once)
            {
                IRange maxRange = xAxis.GetMaximumRange();
                // A missing or undefined maximum range falls through to the current visible range,
                // so an axis without data keeps its present view.
                if(maxRange != null && maxRange.IsDefined)
                {
                    return maxRange;
                }
            }
            return xAxis.VisibleRange;
        }

        protected override IRange OnCalculateNewYRange(IAxis yAxis, RenderPassInfo renderPassInfo)
        {
            // The Y axis recomputes only under AutoRange.Always and only when the render pass
            // carries both point and renderable series.
            if (yAxis.AutoRange == AutoRange.Always && renderPassInfo.PointSeries != null && renderPassInfo.RenderableSeries != null)
            {
                IRange newYRange = yAxis.CalculateYRange(renderPassInfo);
                if (newYRange != null && newYRange.IsDefined)
                {
                    return newYRange;
                }
            }
            return yAxis.VisibleRange;
        }
    }
}
