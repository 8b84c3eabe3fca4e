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

        public DeviceTypesNames DeviceTypesNames { get; set; } = new DeviceTypesNames();

        public CultureInfo ProgramCulture { get; set; } = CultureInfo.CurrentUICulture;

        public ReportModel ReportModel { get; } = new ReportModel();

        public ParamsCopyright ParamsCopyright { get; set; } = new ParamsCopyright("RecordGUI", string.Empty, string.Empty);
    }
}
