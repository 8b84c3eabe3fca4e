// Stand-in for SciChart (Abt.Controls.SciChart): written from RecordGUI's callers only. It renders nothing.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Abt.Controls.SciChart.Model.DataSeries;

namespace Abt.Controls.SciChart.Visuals.RenderableSeries
{
    /// <summary>Gives a colour per point, or null for the series colour.</summary>
    public interface IPaletteProvider
    {
        Color? GetColor(IRenderableSeries series, double xValue, double yValue);
    }

    /// <summary>A series drawn on a chart: its data, look and Y axis.</summary>
    public interface IRenderableSeries
    {
        string YAxisId { get; set; }
        Color SeriesColor { get; set; }
        int StrokeThickness { get; set; }
        bool IsVisible { get; set; }
        IDataSeries DataSeries { get; set; }
        IPaletteProvider PaletteProvider { get; set; }
    }

    public abstract class BaseRenderableSeries : FrameworkElement, IRenderableSeries
    {
        public static readonly DependencyProperty RolloverMarkerTemplateProperty = DependencyProperty.Register(
            "RolloverMarkerTemplate", typeof(ControlTemplate), typeof(BaseRenderableSeries));

        public string YAxisId { get; set; }
        public Color SeriesColor { get; set; }
        public int StrokeThickness { get; set; } = 1;
        public new bool IsVisible { get; set; } = true;
        public IDataSeries DataSeries { get; set; }
        public IPaletteProvider PaletteProvider { get; set; }
    }

    public class FastLineRenderableSeries : BaseRenderableSeries
    {
        /// <summary>Draws steps instead of slopes.</summary>
        public bool IsDigitalLine { get; set; }
    }

    /// <summary>The marker drawn at the rollover point.</summary>
    public class PointMarker : ContentControl
    {
    }
}
