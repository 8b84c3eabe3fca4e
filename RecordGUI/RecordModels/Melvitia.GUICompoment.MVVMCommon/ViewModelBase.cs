using System.ComponentModel;

namespace Melvitia.GUICompoment.MVVMCommon
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Raised on the caller's thread; nothing here switches to the UI thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
