using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.Types;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Decoded recording: its devices (configuration snapshots), channels and samples.
    /// </summary>
    public class RecordData
    {
        public List<RecordSample> Samples { get; }
        public List<Channel> Channels { get; }
        public List<Device> Devices { get; }

        public DateTime MinDateTime { get; }
        /// <summary>
        /// Only the maximum can be changed after construction.
        /// </summary>
        public DateTime MaxDateTime { get; set; }

        /// <summary>
        /// Device information read with the recording; may implement IDeviceInfoWithDeviceTime.
        /// </summary>
        public object DeviceInfo { get; }

        public RecordInfo RecordInfo { get; }

        /// <summary>
        /// Min/Max time are those of the samples.
        /// </summary>
        public RecordData(RecordInfo recordInfo, object deviceInfo, List<Device> devices, List<Channel> channels, List<RecordSample> samples)
        {
            RecordInfo = recordInfo;
            DeviceInfo = deviceInfo;
            Devices = devices;
            Channels = channels;
            Samples = samples;
            // With no samples, both times stay default(DateTime); Min and Max would throw on an
            // empty list.
            if (samples.Count > 0)
            {
                MinDateTime = samples.Min(s => s.DateTime);
                // Two passes over the samples, so they do not need to be sorted by time.
                MaxDateTime = samples.Max(s => s.DateTime);
            }
        }

        /// <summary>
        /// The family of the recording device (the latest configuration snapshot).
        /// </summary>
        public DevType GetDeviceType()
        {
            // Devices must not be empty, or Last() throws. The latest snapshot must be the last
            // one in the list.
            return Devices.Last().Type;
        }
    }

    /// <summary>
    /// Description of the recording.
    /// </summary>
    public class RecordInfo
    {
        public string Description { get; }

        public RecordInfo(string description)
        {
            Description = description;
        }
    }

    /// <summary>
    /// Device information that carries the device's clock at read-out.
    /// </summary>
    public interface IDeviceInfoWithDeviceTime
    {
        DateTime DeviceTime { get; }
    }
}
