using System.Collections.Generic;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Types;

namespace Melvitia.Record.RecordDataTypes.DataGridModels
{
    /// <summary>
    /// Device of the record's table with its columns.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Starts empty in both constructors; the caller adds the time column and the channels.
        /// </summary>
        public List<ColumnDataGrid> Columns { get; } = new List<ColumnDataGrid>();

        public string ModelName { get; set; }
        public ushort Kind { get; }
        public string Description { get; }
        public uint SerialNumber { get; }
        public DevType Type { get; }

        /// <summary>
        /// Ids of the codec devices (configuration snapshots) merged into this device.
        /// </summary>
        public List<int> MergeDevices { get; set; } = new List<int>();

        /// <summary>
        /// Copies the device's data; the columns are left empty.
        /// </summary>
        public Device(Device source)
        {
            ModelName = source.ModelName;
            Kind = source.Kind;
            Description = source.Description;
            SerialNumber = source.SerialNumber;
            Type = source.Type;
            // Both devices share the same list; adding to one adds to the other.
            MergeDevices = source.MergeDevices;
        }

        /// <summary>
        /// Takes the data of a codec device; the columns are left empty.
        /// </summary>
        public Device(RecordCodecs.Device source)
        {
            Kind = source.Kind;
            Description = source.Description;
            SerialNumber = source.SerialNumber;
            // ModelName stays null and MergeDevices stays empty; the caller fills them.
            Type = source.Type;
        }
    }
}
