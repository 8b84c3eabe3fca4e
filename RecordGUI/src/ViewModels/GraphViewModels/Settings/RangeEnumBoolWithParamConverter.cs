/*
 * Converts an AutoRange value to a boolean for a pair of toggle controls. The parameter Always
 * gives true only for Always, while any other parameter name gives true for Never or Once.
 * Converting back applies the parameter's enum value only when the control becomes true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Abt.Controls.SciChart.Visuals.Axes;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Settings
{
    public class RangeEnumBoolWithParamConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string parameterString = parameter as string;
            if (parameterString == null)
                return DependencyProperty.UnsetValue;

            if (Enum.IsDefined(value.GetType(), value) == false)
                return DependencyProperty.UnsetValue;

            object parameterValue = Enum.Parse(value.GetType(), parameterString);
            AutoRange enumParam = (AutoRange)parameterValue;
            AutoRange enumValue = (AutoRange)value;

            // Example: value Once with parameter Never returns true; the same value with parameter
            // Always returns false.
            if (enumParam == AutoRange.Always)
            {
                return parameterValue.Equals(value);
            }
            else
            {
                return enumValue.Equals(AutoRange.Never) || enumValue.Equals(AutoRange.Once);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string parameterString = parameter as string;
            bool isVisible = (bool)value;
            // An unchecked control leaves the source unchanged, so only the control that is
            // switched on writes a value.
            if (!isVisible)
                return Binding.DoNothing;
            if (parameterString == null)
            {
                try
                {
                    // Without a parameter, the target enum's member with numeric value zero is
                    // used; if parsing fails, UnsetValue is returned.
                    return Enum.Parse(targetType, "0");
                }
                catch (Exception ex)
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            return Enum.Parse(targetType, parameterString);
        }

        #endregion
    }
}
