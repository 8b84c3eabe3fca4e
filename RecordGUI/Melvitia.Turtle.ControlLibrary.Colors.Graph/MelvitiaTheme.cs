using System.Windows;
using System.Windows.Media;

namespace Melvitia.Turtle.ControlLibrary.Colors.Graph
{
    /// <summary>
    /// The "Melvitia" chart theme: the brushes that the charts use.
    /// </summary>
    public class MelvitiaTheme : ResourceDictionary
    {
        public MelvitiaTheme()
        {
            // Charts find this brush by its key string, so the key must match theirs.
            Add("AllInOneRolloverLineColor", new SolidColorBrush(Color.FromRgb(0x40, 0x40, 0x40)));
        }
    }
}
