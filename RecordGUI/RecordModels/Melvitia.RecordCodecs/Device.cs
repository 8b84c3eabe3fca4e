using Melvitia.Types;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// One configuration snapshot of the recording device.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Channel.DeviceId refers to this Id.
        /// </summary>
        public int Id { get; set; }
        public DevType Type { get; set; }
        public ushort Kind { get; set; }
        public string Description { get; set; }
        public uint SerialNumber { get; set; }

        /// <summary>
        /// The device's configuration, e.g. Configuration.Types.ULogger.ConfigurationULogger.
        /// </summary>
        public object Config { get; set; }
    }
}
