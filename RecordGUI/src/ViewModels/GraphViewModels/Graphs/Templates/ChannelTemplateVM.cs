/*
 * Plain data holder for one channel's name, second-Y-axis flag, brush and line thickness, with no
 * change notification.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Resources;
using System.Windows;
using System.Windows.Media;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs.Templates
{
    public class ChannelTemplateVM
    {
        public string Name { get; set; }
        public bool HasSecondYAxis { get; set; }
        public SolidColorBrush Color { get; set; }
        public int Thickness { get; set; }
    }
}
