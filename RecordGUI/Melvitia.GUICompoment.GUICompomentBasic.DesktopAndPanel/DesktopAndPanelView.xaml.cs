using System.Windows.Controls;

namespace Melvitia.GUICompoment.GUICompomentBasic.DesktopAndPanel
{
    /// <summary>
    /// The desktop: card buttons, the tools of the shown card, its content and the dialog over them.
    /// </summary>
    public partial class DesktopAndPanelView : UserControl
    {
        /// <summary>
        /// The whole view is built from the XAML; there is no other code behind.
        /// </summary>
        public DesktopAndPanelView()
        {
            InitializeComponent();
        }
    }
}
