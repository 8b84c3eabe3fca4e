namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Kind of a recorded channel.
    /// </summary>
    public enum ChannelKind
    {
        Analog,
        Binary,
        /// <summary>
        /// The device's own channel (alarm, modem and interruption samples); it is no column.
        /// </summary>
        System
    }

    /// <summary>
    /// Channel of one configuration snapshot (Device).
    /// </summary>
    public class Channel
    {
        /// <summary>
        /// RecordSample.ChannelId refers to this Id.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Refers to Device.Id of the snapshot that holds this channel.
        /// </summary>
        public int DeviceId { get; set; }
        /// <summary>
        /// Decides which group of properties below is read. ConvertData reads only the analog group
        /// for Analog and only the binary group for Binary.
        /// </summary>
        public ChannelKind Kind { get; set; }

        /// <summary>
        /// Input number; channels of several snapshots with the same Kind and Number are one physical channel.
        /// </summary>
        public int Number { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Alarm limits are configured for this channel.
        /// </summary>
        public bool HasAlarms { get; set; }

        // Analog channel
        public string QuantityName { get; set; }
        public string QuantityUnit { get; set; }
        public byte QuantityDecs { get; set; }
        public bool IsAverageValue { get; set; }

        // Binary channel
        public string SignalName { get; set; }
        public string StateHTitle { get; set; }
        public string StateLTitle { get; set; }
    }
}
