// Stand-in for SciChart (Abt.Controls.SciChart): written from RecordGUI's callers only. It renders nothing.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace Abt.Controls.SciChart.ChartModifiers
{
    /// <summary>
    /// Only the double-click member exists in this stub. SciChart's ExecuteOn also lists mouse
    /// button triggers such as the left, middle and right buttons.
    /// </summary>
    public enum ExecuteOn
    {
        MouseDoubleClick
    }

    /// <summary>Where the legend goes; the callers give the values as numbers.</summary>
    public enum LegendPlacement
    {
    }

    /// <summary>
    /// Empty in this stub, whereas SciChart's mouse arguments carry the mouse point, the button and
    /// the pressed modifier keys.
    /// </summary>
    public class ModifierMouseArgs
    {
    }

    /// <summary>A mouse behaviour of a chart.</summary>
    public class ChartModifierBase : FrameworkElement
    {
        public ExecuteOn ExecuteOn { get; set; }

        public virtual void OnModifierDoubleClick(ModifierMouseArgs e)
        {
        }
    }

    /// <summary>Several modifiers on one chart; each gets the double click.</summary>
    [ContentProperty(nameof(ChildModifiers))]
    public class ModifierGroup : ChartModifierBase
    {
        public ModifierGroup()
        {
            ChildModifiers = new ObservableCollection<ChartModifierBase>();
            ChildModifiers.CollectionChanged += ChildModifiers_CollectionChanged;
        }

        public ObservableCollection<ChartModifierBase> ChildModifiers { get; }

        public override void OnModifierDoubleClick(ModifierMouseArgs e)
        {
            foreach (ChartModifierBase modifier in ChildModifiers)
            {
                if (modifier.IsEnabled)
                {
                    modifier.OnModifierDoubleClick(e);
                }
            }
        }

        private void ChildModifiers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ChartModifierBase modifier in e.NewItems)
                {
                    modifier.SetBinding(DataContextProperty, new Binding(nameof(DataContext)) { Source = this });
                }
            }
        }
    }

    /// <summary>Shows the series' values under the mouse.</summary>
    public class RolloverModifier : ChartModifierBase
    {
    }

    /// <summary>The legend of the chart's series.</summary>
    public class LegendModifier : ChartModifierBase
    {
        public static readonly DependencyProperty ShowLegendProperty = DependencyProperty.Register(
            nameof(ShowLegend), typeof(bool), typeof(LegendModifier));
        public static readonly DependencyProperty LegendPlacementProperty = DependencyProperty.Register(
            nameof(LegendPlacement), typeof(LegendPlacement), typeof(LegendModifier));
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            nameof(Orientation), typeof(Orientation), typeof(LegendModifier));

        public bool ShowLegend
        {
            get { return (bool)GetValue(ShowLegendProperty); }
            set { SetValue(ShowLegendProperty, value); }
        }

        public LegendPlacement LegendPlacement
        {
            get { return (LegendPlacement)GetValue(LegendPlacementProperty); }
            set { SetValue(LegendPlacementProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
    }
}
