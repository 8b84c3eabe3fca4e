using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.VisionDataModel
{
    /// <summary>
    /// Licence of one device family. It is the full version only when the host sets it.
    /// </summary>
    public class LicenceModel : ModelBase
    {
        private bool isFullLicence;
        public bool IsFullLicence
        {
            get { return isFullLicence; }
            // The change is raised on every set, even when the value is the same.
            set
            {
                isFullLicence = value;
                OnPropertyChanged(nameof(IsFullLicence));
            }
        }
    }
}
