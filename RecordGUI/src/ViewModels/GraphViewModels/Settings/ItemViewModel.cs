/*
 * Models one node in a tree of settings pages. Each node carries a view to show, a title and
 * description, visibility, selection and expansion flags, a parent link and a child collection.
 * Most properties raise a change notification only when the value actually changes. IsExpanded
 * always raises, and when set true it walks up the parent chain so the whole path to the node
 * opens. Children are added and removed under a private lock, and AddChildItem is what sets a
 * child's Parent.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using Melvitia.Record.RecordGUI.Constants;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Settings
{
    public class ItemViewModel : ViewModelBase
    {
        #region ////////// Constructor ///////////////////////////////////////////////////////////////////


        public ItemViewModel(UserControl aView, GraphSettingsModel aGraphSettingsData)
        {
            // Throws ArgumentException rather than ArgumentNullException for a missing model; the
            // view argument is not checked and may be null.
            if (aGraphSettingsData == null)
            {
                throw new ArgumentException(StrConst.FixExceptGraphSettingsDataNull);
            }
            GraphSettingsData = aGraphSettingsData;
            this.Visible = Visibility.Visible;
            this.IsSelected = false;
            this.IsExpanded = false;
            // A new node starts as a root with no children; AddChildItem on another node is what
            // gives it a parent.
            this.parent = null;

            this.lockerChildren = new object();

            this.children = new ObservableCollection<ItemViewModel>();
            this.View = aView;
        }
        #endregion ////////// Constructor ///////////////////////////////////////////////////////////////////


        #region ////////// Properties ///////////////////////////////////////////////////////////////////

        public GraphSettingsModel GraphSettingsData { get; private set; }
        public Visibility Visible
        {
            get => _Visible;
            set
            {
                if (_Visible != value)
                {
                    _Visible = value;
                    base.OnPropertyChanged(nameof(Visible));
                }
            }
        }
        private Visibility _Visible;

        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    base.OnPropertyChanged(nameof(IsSelected));
                }
            }
        }
        private bool _IsSelected;

        public bool IsExpanded
        {
            get => _IsExpanded;
            set
            {
                // Expanding propagates upward recursively: setting true on a grandchild sets it on
                // its parent, which sets it on the grandparent, and so on up to the root.
                // Collapsing touches only this node.
                if (value)
                    if (parent != null)
                        parent.IsExpanded = value;

                // There is no equality check here, so every set raises IsExpanded, even when the
                // value is unchanged.
                _IsExpanded = value;
                base.OnPropertyChanged(nameof(IsExpanded));
            }
        }
        private bool _IsExpanded;



        public ItemViewModel Parent
        {
            get => parent;
            set
            {
                if (parent != value)
                {
                    parent = value;
                    base.OnPropertyChanged(nameof(Parent));
                }
            }
        }

        private ItemViewModel parent;


        public string Title
        {
            get => _Title;
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    base.OnPropertyChanged(nameof(Title));
                }
            }
        }

        private string _Title;


        public string Desc
        {
            get => _Desc;
            set
            {
                if (_Desc != value)
                {
                    _Desc = value;
                    base.OnPropertyChanged(nameof(Desc));
                }
            }
        }

        private string _Desc;

        public ObservableCollection<ItemViewModel> Children
        {
            get => children;
        }
        /// <summary>
        /// Protected so that subclasses can fill or replace the list; Children returns whatever
        /// instance this field holds at the time it is read.
        /// </summary>
        protected ObservableCollection<ItemViewModel> children;
        /// <summary>
        /// Guards only the Add and Remove calls below; CollectionChanged handlers run synchronously
        /// on the caller's thread while this lock is held.
        /// </summary>
        private readonly object lockerChildren;

        public UserControl View
        {
            get => _View;
            set
            {
                if (_View != value)
                {
                    _View = value;
                    base.OnPropertyChanged(nameof(View));
                }
            }
        }
        private UserControl _View;




        #endregion ////////// Properties ///////////////////////////////////////////////////////////////////

        #region ////////// Methods ///////////////////////////////////////////////////////////////////

        /// <summary>
        /// Duplicates are not checked, so adding the same child twice lists it twice. The child's
        /// Parent is overwritten with this node, so a child added to two nodes points only at the
        /// last one.
        /// </summary>
        public void AddChildItem(ItemViewModel childItem)
        {
            lock (lockerChildren)
            {
                children.Add(childItem);
                childItem.Parent = this;
            }
        }
        /// <summary>
        /// Remove child (ItemViewModel) if exists in children and return the result.
        /// </summary>
        /// <param name="childItem">Item to be removed from children (mandatory).</param>
        /// <returns>Result of removing process - true if removed, otherwise false.</returns>
        public bool RemoveChildItem(ItemViewModel childItem)
        {
            bool result;

            lock (lockerChildren)
            {
                // ObservableCollection.Remove drops only the first matching entry and returns
                // false when the item is absent.
                result = children.Remove(childItem);
            }

            return result;
        }
        #endregion ////////// Methods ///////////////////////////////////////////////////////////////////


    }
}
