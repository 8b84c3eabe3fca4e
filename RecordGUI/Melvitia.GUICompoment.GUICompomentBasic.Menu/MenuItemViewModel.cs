using System.Windows.Controls;

namespace Melvitia.GUICompoment.GUICompomentBasic.Menu
{
    /// <summary>
    /// A page of a menu: its view, its title and description, and whether it is the page shown first.
    /// </summary>
    public class MenuItemViewModel
    {
        public MenuItemViewModel(UserControl view)
        {
            View = view;
        }

        /// <summary>
        /// Title, Desc and IsSelected do not notify; IsSelected is read only when the page is added
        /// to a menu.
        /// </summary>
        public UserControl View { get; }
        public string Title { get; set; }
        public string Desc { get; set; }
        public bool IsSelected { get; set; }
    }
}
