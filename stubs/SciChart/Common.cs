// Stand-in for SciChart (Abt.Controls.SciChart): written from RecordGUI's callers only. It renders nothing.
using System;
using System.Windows;
using System.Windows.Markup;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "Abt.Controls.SciChart.Visuals")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "Abt.Controls.SciChart.Visuals.Axes")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "Abt.Controls.SciChart.ChartModifiers")]

namespace Abt.Controls.SciChart
{
    /// <summary>The series of one render pass.</summary>
    public struct RenderPassInfo
    {
        public IRenderableSeries[] RenderableSeries;
        public IPointSeries[] PointSeries;
    }

    /// <summary>The resampled points of one series.</summary>
    public interface IPointSeries
    {
    }

    /// <summary>Decides the axes' ranges before a render pass.</summary>
    public abstract class ViewportManagerBase
    {
        protected abstract IRange OnCalculateNewXRange(IAxis xAxis);

        protected abstract IRange OnCalculateNewYRange(IAxis yAxis, RenderPassInfo renderPassInfo);
    }

    public class SelectedRangeChangedEventArgs : EventArgs
    {
    }

    /// <summary>Named chart themes.</summary>
    public static class ThemeManager
    {
        /// <summary>Nothing is drawn, so the theme is not kept.</summary>
        public static void AddTheme(string theme, ResourceDictionary dictionary)
        {
        }
    }

    /// <summary>A pane of a chart.</summary>
    public interface IChildPane
    {
    }

    /// <summary>A data series and the series that draws it.</summary>
    public interface IChartSeriesViewModel
    {
        IDataSeries DataSeries { get; set; }
        IRenderableSeries RenderSeries { get; set; }
    }

    public class ChartSeriesViewModel : IChartSeriesViewModel
    {
        public ChartSeriesViewModel(IDataSeries dataSeries, IRenderableSeries renderSeries)
        {
            DataSeries = dataSeries;
            RenderSeries = renderSeries;
        }

        public IDataSeries DataSeries { get; set; }
        public IRenderableSeries RenderSeries { get; set; }
    }
}
