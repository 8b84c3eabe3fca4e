using System.Windows.Controls;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.GUICompoment.GUICompomentBasic.Menu
{
    /// <summary>
    /// A page of a menu: its view, its title and description, and whether it is the shown page.
    /// </summary>
    public class MenuItemViewModel : ViewModelBase
    {
        private string title;
        private string desc;
        private bool isSelected;

        public MenuItemViewModel(UserControl view)
        {
            View = view;
        }

        public UserControl View { get; }

        public string Title
        {
            get => title;
            set
            {
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string Desc
        {
            get => desc;
            set
            {
                desc = value;
                OnPropertyChanged(nameof(Desc));
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
