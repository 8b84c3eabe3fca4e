using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.GUICompoment.GUICompomentBasic.DesktopAndPanel
{
    /// <summary>
    /// The desktop: its cards, the selected card, and a dialog shown over them.
    /// Plain view model: it may be created and disposed off the UI thread.
    /// </summary>
    public class DesktopAndPanelViewModel : ViewModelBase, IDisposable
    {
        private DesktopItem selectedDeskop;
        private UserControl dialogContent;
        private bool isDialogVisible;

        /// <summary>
        /// Cards in the order added; AddDesktop also picks the first card to show.
        /// </summary>
        public ObservableCollection<DesktopItem> Destops { get; } = new ObservableCollection<DesktopItem>();

        /// <summary>The shown card. Every set notifies, so setting the same card again re-hosts it.</summary>
        public DesktopItem SelectedDeskop
        {
            get => selectedDeskop;
            set
            {
                selectedDeskop = value;
                OnPropertyChanged(nameof(SelectedDeskop));
            }
        }

        public UserControl DialogContent
        {
            get => dialogContent;
            set
            {
                dialogContent = value;
                OnPropertyChanged(nameof(DialogContent));
            }
        }

        public bool IsDialogVisible
        {
            get => isDialogVisible;
            set
            {
                isDialogVisible = value;
                OnPropertyChanged(nameof(IsDialogVisible));
            }
        }

        /// <summary>Appends a card; the first card added is the one shown.</summary>
        public void AddDesktop(DesktopItem desktopItem)
        {
            Destops.Add(desktopItem);
            // Count is 1 only right after adding to an empty list, so later cards never take the
            // selection.
            if (Destops.Count == 1)
            {
                SelectedDeskop = desktopItem;
            }
        }

        public void Dispose()
        {
            // The fields are cleared without PropertyChanged, so bound views get no update for
            // them; Clear still raises CollectionChanged.
            selectedDeskop = null;
            dialogContent = null;
            Destops.Clear();
        }
    }
}
