// Stand-in for SciChart (Abt.Controls.SciChart): written from RecordGUI's callers only. It renders nothing.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Abt.Controls.SciChart.Visuals.Axes
{
    public enum AutoRange
    {
        Once,
        Always,
        Never
    }

    public interface IAxis
    {
        AutoRange AutoRange { get; }
        IRange VisibleRange { get; }
        IRange GetMaximumRange();
        IRange CalculateYRange(RenderPassInfo renderPassInfo);
    }

    public class AxisCollection : ObservableCollection<IAxis>
    {
    }

    /// <summary>An axis: its id, range, range mode and title. It tells when its data range may have changed.</summary>
    public abstract class AxisBase : ContentControl, IAxis, INotifyPropertyChanged
    {
        public static readonly DependencyProperty VisibleRangeProperty = DependencyProperty.Register(
            nameof(VisibleRange), typeof(IRange), typeof(AxisBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty AutoRangeProperty = DependencyProperty.Register(
            nameof(AutoRange), typeof(AutoRange), typeof(AxisBase));
        public static readonly DependencyProperty AxisTitleProperty = DependencyProperty.Register(
            nameof(AxisTitle), typeof(string), typeof(AxisBase));

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }

        public IRange VisibleRange
        {
            get { return (IRange)GetValue(VisibleRangeProperty); }
            set { SetValue(VisibleRangeProperty, value); }
        }

        public AutoRange AutoRange
        {
            get { return (AutoRange)GetValue(AutoRangeProperty); }
            set { SetValue(AutoRangeProperty, value); }
        }

        public string AxisTitle
        {
            get { return (string)GetValue(AxisTitleProperty); }
            set { SetValue(AxisTitleProperty, value); }
        }

        /// <summary>Nothing is drawn, so the data range is the visible range.</summary>
        public IRange GetMaximumRange() => VisibleRange;

        /// <summary>
        /// Ignores the render pass and returns the visible range, whereas SciChart calculates the Y
        /// range from the series data in the pass.
        /// </summary>
        public IRange CalculateYRange(RenderPassInfo renderPassInfo) => VisibleRange;

        /// <summary>Called by the surface when the series on it change.</summary>
        internal void OnDataRangeChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataRange"));
        }
    }

    public class DateTimeAxis : AxisBase
    {
    }

    public class NumericAxis : AxisBase
    {
        public static readonly DependencyProperty LabelProviderProperty = DependencyProperty.Register(
            nameof(LabelProvider), typeof(NumericLabelProvider), typeof(NumericAxis));
        public static readonly DependencyProperty AutoTicksProperty = DependencyProperty.Register(
            nameof(AutoTicks), typeof(bool), typeof(NumericAxis));

        public NumericLabelProvider LabelProvider
        {
            get { return (NumericLabelProvider)GetValue(LabelProviderProperty); }
            set { SetValue(LabelProviderProperty, value); }
        }

        public bool AutoTicks
        {
            get { return (bool)GetValue(AutoTicksProperty); }
            set { SetValue(AutoTicksProperty, value); }
        }
    }

    /// <summary>Formats numeric axis labels.</summary>
    public class NumericLabelProvider
    {
        public virtual string FormatLabel(IComparable dataValue)
        {
            return Convert.ToString(dataValue, CultureInfo.CurrentCulture);
        }
    }
}
