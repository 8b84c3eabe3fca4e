using System;
using Melvitia.RecordCodecs;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    /// <summary>
    /// Alarm and system states of a Multilogger at the row's time.
    /// </summary>
    public class SpecialMLSample : Sample
    {
        public string ActionText { get; }
        public bool AudioAlarmActive { get; }
        public bool AlarmOutputActive { get; }
        public bool MeasurementError { get; }
        public bool SelfTestError { get; }
        public bool ExternalPowerLost { get; }
        public bool ConfigurationError { get; }
        public bool MemoryLimitReached { get; }
        public bool RTCError { get; }
        public bool EnableSignalActive { get; }
        public bool SystemError => MeasurementError || SelfTestError || ExternalPowerLost || ConfigurationError;

        public SpecialMLSample(AlarmSampleMultilogger alarm)
        {
            ActionText = AlarmActionText.Get(alarm.Action);
            AudioAlarmActive = alarm.AudioAlarmActive;
            AlarmOutputActive = alarm.AlarmOutputActive;
            MeasurementError = alarm.MeasurementError;
            SelfTestError = alarm.SelfTestError;
            ExternalPowerLost = alarm.ExternalPowerLost;
            ConfigurationError = alarm.ConfigurationError;
            MemoryLimitReached = alarm.MemoryLimitReached;
            RTCError = alarm.RtcError;
            EnableSignalActive = alarm.EnableSignalActive;
        }

        public override string ToString()
        {
            return ActionText;
        }
    }

    /// <summary>
    /// Alarm, system and modem states of a ULogger at the row's time.
    /// </summary>
    public class SpecialULSample : Sample
    {
        private readonly Action<ModemSampleULogger> onModemSampleClicked;

        public string ActionText { get; private set; } = string.Empty;
        public bool AudioAlarmActive { get; private set; }
        public bool LEDSignaling { get; private set; }
        public bool MeasurementError { get; private set; }
        public bool ExternalPowerLost { get; private set; }
        public bool ConfigurationError { get; private set; }
        public bool MemoryLimitReached { get; private set; }
        // The ULogger reports no clock error.
        public bool RTCError => false;
        public bool LowBattery { get; private set; }
        public bool SystemError => MeasurementError || ExternalPowerLost || ConfigurationError;

        /// <summary>
        /// The modem reported an error at this time.
        /// </summary>
        public bool IsModemErr => ModemSample != null;
        public ModemSampleULogger ModemSample { get; private set; }

        public SpecialULSample(Action<ModemSampleULogger> onModemSampleClicked)
        {
            this.onModemSampleClicked = onModemSampleClicked;
        }

        internal void SetAlarm(AlarmSampleULogger alarm)
        {
            ActionText = AlarmActionText.Get(alarm.Action);
            AudioAlarmActive = alarm.AcousticAlarmActive;
            LEDSignaling = alarm.OpticalAlarmActive;
            MeasurementError = alarm.MeasurementError;
            ExternalPowerLost = alarm.ExternalPowerError;
            ConfigurationError = alarm.ConfigurationError;
            MemoryLimitReached = alarm.MemoryLimitExceeded;
            LowBattery = alarm.LowBattery || alarm.EmptyBattery;
        }

        internal void SetModem(ModemSampleULogger modem)
        {
            ModemSample = modem;
        }

        /// <summary>
        /// The user clicked the cell: shows its modem error.
        /// </summary>
        public void ClicedkOnMe()
        {
            onModemSampleClicked(ModemSample);
        }

        public override string ToString()
        {
            return ActionText;
        }
    }

    internal static class AlarmActionText
    {
        public static string Get(AlarmAction action)
        {
            switch (action)
            {
                case AlarmAction.AlarmActivated:
                    return "Alarm activated";
                case AlarmAction.AlarmDeactivated:
                    return "Alarm deactivated";
                case AlarmAction.AlarmAcknowledged:
                    return "Alarm acknowledged";
                default:
                    return string.Empty;
            }
        }
    }
}
