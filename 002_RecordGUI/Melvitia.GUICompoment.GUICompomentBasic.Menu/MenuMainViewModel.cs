using System.Collections.ObjectModel;
using System.ComponentModel;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.GUICompoment.GUICompomentBasic.Menu
{
    /// <summary>
    /// A menu of pages: the items, and the selected item whose view is shown.
    /// Selecting an item (its IsSelected) shows it and unselects the others.
    /// </summary>
    public class MenuMainViewModel : ViewModelBase
    {
        private MenuItemViewModel selectedMenuItem;

        public ObservableCollection<MenuItemViewModel> MenuItems { get; } = new ObservableCollection<MenuItemViewModel>();

        public MenuItemViewModel SelectedMenuItem
        {
            get => selectedMenuItem;
            set
            {
                selectedMenuItem = value;
                foreach (var item in MenuItems)
                {
                    item.IsSelected = item == value;
                }
                OnPropertyChanged(nameof(SelectedMenuItem));
            }
        }

        protected void AddMenuItem(MenuItemViewModel menuItem)
        {
            MenuItems.Add(menuItem);
            menuItem.PropertyChanged += MenuItem_PropertyChanged;
            if (menuItem.IsSelected)
            {
                SelectedMenuItem = menuItem;
            }
        }

        private void MenuItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MenuItemViewModel.IsSelected) && ((MenuItemViewModel)sender).IsSelected && sender != selectedMenuItem)
            {
                SelectedMenuItem = (MenuItemViewModel)sender;
            }
        }
    }
}
