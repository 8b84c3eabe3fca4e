/*
 * Chart modifier that, on a double-click, resets the shared X range of whichever graph settings
 * its data context carries. An AllInOneItemViewModel context is checked first and uses the
 * all-in-one settings; a GraphItemViewModel context uses the channel-by-channel settings. Any
 * other context does nothing.
 */
using Abt.Controls.SciChart.ChartModifiers;
using System;
using System.Windows;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs
{
    public class CustomZoomExtentsModifier : ChartModifierBase
    {
        private TimeSpan Duration { get; set; }

        public CustomZoomExtentsModifier()
        {
            base.ExecuteOn = ExecuteOn.MouseDoubleClick;
            Duration = TimeSpan.FromMilliseconds(500);
        }

        public override void OnModifierDoubleClick(ModifierMouseArgs e)
        {
            if (base.DataContext is AllInOneItemViewModel)
            {
                (base.DataContext as AllInOneItemViewModel).GraphSettingsData.GraphAllInOneSettings.AxesXSettings.AutoSharedXRange();
            }
            else if (base.DataContext is GraphItemViewModel)
            {
                (base.DataContext as GraphItemViewModel).GraphSettingsData.GraphChanByChanSetting.AxesXSettings.AutoSharedXRange();
            }           
        }
    }
}
