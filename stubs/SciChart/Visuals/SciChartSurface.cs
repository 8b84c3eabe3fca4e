// Stand-in for SciChart (Abt.Controls.SciChart): written from RecordGUI's callers only. It renders nothing.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Abt.Controls.SciChart.Visuals
{
    /// <summary>
    /// A chart. It keeps its series, axes, modifier and viewport manager, and draws nothing.
    /// The series come from <see cref="SeriesSource"/>: the RenderSeries of each bound view model,
    /// drawing that view model's DataSeries.
    /// </summary>
    public class SciChartSurface : Control
    {
        public static readonly DependencyProperty SeriesSourceProperty = DependencyProperty.Register(
            nameof(SeriesSource), typeof(IEnumerable), typeof(SciChartSurface),
            new PropertyMetadata(null, (d, e) => ((SciChartSurface)d).OnSeriesSourceChanged(e)));
        public static readonly DependencyProperty ChartModifierProperty = DependencyProperty.Register(
            nameof(ChartModifier), typeof(ChartModifierBase), typeof(SciChartSurface),
            new PropertyMetadata(null, (d, e) => ((SciChartSurface)d).ShareDataContext(e.NewValue as FrameworkElement)));

        public SciChartSurface()
        {
            RenderableSeries = new ObservableCollection<IRenderableSeries>();
            RenderableSeries.CollectionChanged += (s, e) => OnDataRangeChanged();
            XAxes = new AxisCollection();
            YAxes = new AxisCollection();
            XAxes.CollectionChanged += Axes_CollectionChanged;
            YAxes.CollectionChanged += Axes_CollectionChanged;
        }

        /// <summary>No licence logic: the key is ignored.</summary>
        public static void SetRuntimeLicenseKey(string key)
        {
        }

        public ObservableCollection<IRenderableSeries> RenderableSeries { get; }
        public AxisCollection XAxes { get; }
        public AxisCollection YAxes { get; }

        public IEnumerable SeriesSource
        {
            get { return (IEnumerable)GetValue(SeriesSourceProperty); }
            set { SetValue(SeriesSourceProperty, value); }
        }

        public ChartModifierBase ChartModifier
        {
            get { return (ChartModifierBase)GetValue(ChartModifierProperty); }
            set { SetValue(ChartModifierProperty, value); }
        }

        /// <summary>
        /// Only stored: nothing in this stub ever asks it for ranges, whereas SciChart consults the
        /// viewport manager on each render pass to set the axes' ranges.
        /// </summary>
        public ViewportManagerBase ViewportManager { get; set; }

        /// <summary>A bitmap of the control as laid out (at least 1x1 pixel).</summary>
        public BitmapSource ExportToBitmapSource()
        {
            int width = Math.Max(1, (int)Math.Ceiling(ActualWidth));
            int height = Math.Max(1, (int)Math.Ceiling(ActualHeight));
            RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(this);
            return bitmap;
        }

        /// <summary>
        /// Only double clicks reach the modifier in this stub. SciChart also routes mouse moves,
        /// button presses and wheel events to its modifiers.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (ChartModifier != null)
            {
                ChartModifier.OnModifierDoubleClick(new ModifierMouseArgs());
            }
        }

        private void OnSeriesSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is INotifyCollectionChanged oldSource)
            {
                oldSource.CollectionChanged -= SeriesSource_CollectionChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newSource)
            {
                newSource.CollectionChanged += SeriesSource_CollectionChanged;
            }
            FillRenderableSeries();
        }

        private void SeriesSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FillRenderableSeries();
        }

        private void FillRenderableSeries()
        {
            RenderableSeries.Clear();
            if (SeriesSource == null)
            {
                return;
            }
            foreach (object item in SeriesSource)
            {
                if (item is IChartSeriesViewModel seriesVM && seriesVM.RenderSeries != null)
                {
                    seriesVM.RenderSeries.DataSeries = seriesVM.DataSeries;
                    RenderableSeries.Add(seriesVM.RenderSeries);
                }
            }
        }

        private void Axes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object axis in e.NewItems)
                {
                    ShareDataContext(axis as FrameworkElement);
                }
            }
        }

        private void OnDataRangeChanged()
        {
            foreach (IAxis axis in YAxes)
            {
                (axis as AxisBase)?.OnDataRangeChanged();
            }
        }

        /// <summary>Axes and modifiers are not in the visual tree, so they take the surface's DataContext.</summary>
        private void ShareDataContext(FrameworkElement element)
        {
            element?.SetBinding(DataContextProperty, new Binding(nameof(DataContext)) { Source = this });
        }
    }

    /// <summary>Selects the visible part of the X range.</summary>
    public class SciChartScrollbar : Control
    {
        public static readonly DependencyProperty SelectedRangeProperty = DependencyProperty.Register(
            nameof(SelectedRange), typeof(IRange), typeof(SciChartScrollbar),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((SciChartScrollbar)d).SelectedRangeChanged?.Invoke(d, new SelectedRangeChangedEventArgs())));
        public static readonly DependencyProperty DataSeriesProperty = DependencyProperty.Register(
            nameof(DataSeries), typeof(Model.DataSeries.IDataSeries), typeof(SciChartScrollbar));

        public event EventHandler<SelectedRangeChangedEventArgs> SelectedRangeChanged;

        public IRange SelectedRange
        {
            get { return (IRange)GetValue(SelectedRangeProperty); }
            set { SetValue(SelectedRangeProperty, value); }
        }

        /// <summary>The data drawn behind the scrollbar.</summary>
        public Model.DataSeries.IDataSeries DataSeries
        {
            get { return (Model.DataSeries.IDataSeries)GetValue(DataSeriesProperty); }
            set { SetValue(DataSeriesProperty, value); }
        }
    }
}
