using System;
using System.Globalization;
using System.Windows.Data;
using Melvitia.Record.RecordGUI.Constants;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs
{
    /// <summary>
    /// Shows a series' Y axis id as "is on the second Y axis" ("y2ax") and back ("yax").
    /// </summary>
    public class YAxisIdToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a string, including null, converts to false.
            return (value as string) == StrConst.FixLineY2AxisId;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects a bool and throws on anything else. false maps back to the first Y axis id.
            return (bool)value ? StrConst.FixLineY2AxisId : StrConst.FixLineYAxisId;
        }
    }
}
