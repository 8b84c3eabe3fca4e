/*
 * Holds the settings of one Y axis for chart binding: a title, a range mode, and a visible range
 * kept in step with separate lower and upper bounds. Setting FromValue or ToValue rebuilds
 * VisibleRange from both bounds. Setting VisibleRange copies its Min and Max back into the bounds,
 * so the UI can edit either side.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.Axes;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Settings model dla Axis Y
    /// </summary>
    public class AxisYSettingsModel : ModelBase
    {
        private string title;
        /// <summary>
        /// Tytuł osi
        /// </summary>
        public string Title
        {
            get => title;
            set
            {
                if (title == value)
                {
                    return;
                }

                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private DoubleRange visibleRange;
        /// <summary>
        /// Zakres widocznych wartości danej osi
        /// </summary>
        public DoubleRange VisibleRange
        {
            get => visibleRange;
            set
            {
                if (visibleRange == value)
                {
                    return;
                }

                // The bounds are written to their fields rather than through FromValue and
                // ToValue, so this copy does not call UpdateAxisVisibleRange again. The FromValue
                // and ToValue changes are raised by hand instead.
                visibleRange = value;
                OnPropertyChanged(nameof(VisibleRange));
                fromValue = visibleRange.Min;
                toValue = visibleRange.Max;
                OnPropertyChanged(nameof(FromValue));
                OnPropertyChanged(nameof(ToValue));
            }
        }

        private AutoRange rangeMode;
        /// <summary>
        /// Tryb ustalania zakresów wartości dla danej osi Auto, fixed...
        /// </summary>
        public AutoRange RangeMode
        {
            get => rangeMode;
            set
            {
                if (rangeMode == value)
                {
                    return;
                }

                rangeMode = value;
                OnPropertyChanged(nameof(RangeMode));
            }
        }

        private double fromValue;
        /// <summary>
        /// Dolna wartość zakresu, tylko dla fixed mode
        /// </summary>
        public double FromValue
        {
            get => fromValue;
            set
            {
                if (fromValue == value)
                {
                    return;
                }

                fromValue = value;
                OnPropertyChanged(nameof(FromValue));
                UpdateAxisVisibleRange();
            }
        }

        private double toValue;
        /// <summary>
        /// Górna wartość zakresu, tylko dla fixed mode
        /// </summary>
        public double ToValue
        {
            get => toValue;
            set
            {
                if (toValue == value)
                {
                    return;
                }

                toValue = value;
                OnPropertyChanged(nameof(ToValue));
                UpdateAxisVisibleRange();
            }
        }

        private void UpdateAxisVisibleRange()
        {
            // Example: with ToValue at 10, setting FromValue to 2 raises FromValue and then builds
            // a 2 to 10 range here. The VisibleRange setter raises VisibleRange, copies 2 and 10
            // back, and raises FromValue and ToValue once more.
            VisibleRange = new DoubleRange(FromValue, ToValue);
        }

        /// <summary>
        /// Konstructor
        /// </summary>
        public AxisYSettingsModel()
        {
            // This goes through the setter, so the bounds take the Min and Max of the new range
            // from the start.
            VisibleRange = new DoubleRange();
            RangeMode = AutoRange.Always;
        }
    }
}
