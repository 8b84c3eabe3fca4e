using System.Collections.ObjectModel;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.GUICompoment.GUICompomentBasic.Menu
{
    /// <summary>
    /// A menu of pages: the items, and the selected item whose view is shown.
    /// </summary>
    public class MenuMainViewModel : ViewModelBase
    {
        private MenuItemViewModel selectedMenuItem;

        public ObservableCollection<MenuItemViewModel> MenuItems { get; } = new ObservableCollection<MenuItemViewModel>();

        /// <summary>
        /// Every set notifies, even with the same page.
        /// </summary>
        public MenuItemViewModel SelectedMenuItem
        {
            get => selectedMenuItem;
            set
            {
                selectedMenuItem = value;
                OnPropertyChanged(nameof(SelectedMenuItem));
            }
        }

        /// <summary>Appends a page; a page marked IsSelected becomes the shown one.</summary>
        protected void AddMenuItem(MenuItemViewModel menuItem)
        {
            MenuItems.Add(menuItem);
            // If several pages are marked, the last one added is shown; if none is marked, nothing
            // is selected until SelectedMenuItem is set.
            if (menuItem.IsSelected)
            {
                SelectedMenuItem = menuItem;
            }
        }
    }
}
