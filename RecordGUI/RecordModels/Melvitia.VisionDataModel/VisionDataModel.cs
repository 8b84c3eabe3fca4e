using System.Globalization;
using Melvitia.Reports.ReportTotal;

namespace Melvitia.VisionDataModel
{
    /// <summary>
    /// Data of the host program's session that the record module reads.
    /// </summary>
    public class VisionDataModel
    {
        public LicenceModel MultiLoggerData { get; } = new LicenceModel();
        public LicenceModel RSLoggerData { get; } = new LicenceModel();
        public LicenceModel ULoggerData { get; } = new LicenceModel();
        public LicenceModel CommeterData { get; } = new LicenceModel();

        public DeviceTypesNames DeviceTypesNames { get; } = new DeviceTypesNames();

        /// <summary>
        /// Read once when the object is built, so later changes to the thread's UI culture do not
        /// reach this property.
        /// </summary>
        public CultureInfo ProgramCulture { get; } = CultureInfo.CurrentUICulture;

        public ReportModel ReportModel { get; } = new ReportModel();

        public ParamsCopyright ParamsCopyright { get; } = new ParamsCopyright("RecordGUI");
    }
}
