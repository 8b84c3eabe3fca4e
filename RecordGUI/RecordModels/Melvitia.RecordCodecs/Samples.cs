using System;
using Melvitia.Utils.ConvertUtils;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Base of the decoded samples.
    /// </summary>
    public abstract class RecordSample
    {
        /// <summary>
        /// Refers to Channel.Id of the codec channel that recorded this sample.
        /// </summary>
        public int ChannelId { get; set; }
        public DateTime DateTime { get; set; }
    }

    /// <summary>
    /// Measured value of an analog channel.
    /// </summary>
    public class ValueSample : RecordSample
    {
        public FloatWithState Value { get; set; }
        public bool Alarm1State { get; set; }
        public bool Alarm2State { get; set; }
    }

    /// <summary>
    /// Average value of an analog channel, with the minimum and maximum of its period.
    /// </summary>
    public class AverageValueSample : ValueSample
    {
        public FloatWithState ValueMin { get; set; }
        public FloatWithState ValueMax { get; set; }
    }

    /// <summary>
    /// State of a binary channel.
    /// </summary>
    public class BinarySample : RecordSample
    {
        public bool State { get; set; }
        public bool Alarm1State { get; set; }
        public bool Alarm2State { get; set; }
    }

    /// <summary>
    /// The recording was interrupted at DateTime.
    /// </summary>
    public class InterruptionSample : RecordSample
    {
        public string Description { get; set; }
    }

    /// <summary>
    /// Action that goes with an alarm sample.
    /// </summary>
    public enum AlarmAction
    {
        /// <summary>
        /// Gives an empty action text in the table.
        /// </summary>
        None,
        AlarmActivated,
        AlarmDeactivated,
        AlarmAcknowledged
    }

    /// <summary>
    /// Alarm and system state of a ULogger.
    /// </summary>
    public class AlarmSampleULogger : RecordSample
    {
        public uint Alarm1States { get; set; }
        public uint Alarm2States { get; set; }
        /// <summary>
        /// In the table, the acoustic alarm shows as AudioAlarmActive and the optical alarm as
        /// LEDSignaling.
        /// </summary>
        public bool AcousticAlarmActive { get; set; }
        public bool OpticalAlarmActive { get; set; }
        public bool MeasurementError { get; set; }
        public bool ConfigurationError { get; set; }
        /// <summary>
        /// In the table, an empty battery and a low battery merge into one LowBattery flag.
        /// </summary>
        public bool EmptyBattery { get; set; }
        public bool LowBattery { get; set; }
        public bool MemoryLimitExceeded { get; set; }
        /// <summary>
        /// In the table, this shows as ExternalPowerLost and counts as a system error.
        /// </summary>
        public bool ExternalPowerError { get; set; }
        public AlarmAction Action { get; set; }
    }

    /// <summary>
    /// Alarm and system state of a Multilogger.
    /// </summary>
    public class AlarmSampleMultilogger : RecordSample
    {
        public uint Alarm1States { get; set; }
        public uint Alarm2States { get; set; }
        public bool AudioAlarmActive { get; set; }
        public bool AlarmOutputActive { get; set; }
        public bool MeasurementError { get; set; }
        public bool ConfigurationError { get; set; }
        /// <summary>
        /// Shown as RTCError. The ULogger alarm has no such field, so its RTCError is always false.
        /// </summary>
        public bool RtcError { get; set; }
        public bool SelfTestError { get; set; }
        public bool MemoryLimitReached { get; set; }
        public bool ExternalPowerLost { get; set; }
        public bool EnableSignalActive { get; set; }
        public AlarmAction Action { get; set; }
    }

    /// <summary>
    /// Error of the ULogger's modem.
    /// </summary>
    public class ModemSampleULogger : RecordSample
    {
        /// <summary>
        /// Kept whole on the ULogger's special cell and passed to the click callback.
        /// </summary>
        public uint ModemErrorCode { get; set; }
        public bool SendingAlarmSMSFailed { get; set; }
        public bool SendingOtherSMSFailed { get; set; }
        public bool SendingAlarmEMailFailed { get; set; }
        public bool SendingOtherEMailFailed { get; set; }
        public bool SendingDataJSONFailed { get; set; }
        public bool MessageLimitExceeded { get; set; }
        public bool MessageBufferOverrun { get; set; }
        public bool NotSentToRecipient0 { get; set; }
        public bool NotSentToRecipient1 { get; set; }
        public bool NotSentToRecipient2 { get; set; }
        public bool NotSentToRecipient3 { get; set; }
    }
}
