using System.ComponentModel;

namespace Melvitia.GUICompoment.MVVMCommon
{
    /// <summary>
    /// Base of the data models: raises PropertyChanged.
    /// </summary>
    public abstract class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, unlike ViewModelBase's, so other objects can raise a change for the model.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
