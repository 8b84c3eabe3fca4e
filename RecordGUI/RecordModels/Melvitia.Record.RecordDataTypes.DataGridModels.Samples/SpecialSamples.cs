/*
 * Turns the decoded alarm samples of the two device families into table cells whose text is the
 * alarm action and whose flags show the alarm and system states. The Multilogger cell copies
 * everything from one AlarmSampleMultilogger when it is built. The ULogger cell is built with only
 * a click callback and is then filled by SetAlarm and SetModem, which are called separately, so
 * either part may be missing. AlarmActionText maps the action to the text shared by both cells.
 */
using System;
using Melvitia.RecordCodecs;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    /// <summary>
    /// Alarm and system states of a device at the row's time.
    /// </summary>
    public abstract class SpecialSample : Sample
    {
        /// <summary>
        /// Starts empty, so a ULogger cell that never gets SetAlarm shows an empty text instead of
        /// null.
        /// </summary>
        public string ActionText { get; protected set; } = string.Empty;
        public bool AudioAlarmActive { get; protected set; }
        public bool MeasurementError { get; protected set; }
        public bool ExternalPowerLost { get; protected set; }
        public bool ConfigurationError { get; protected set; }
        public bool MemoryLimitReached { get; protected set; }

        public override string ToString()
        {
            return ActionText;
        }
    }

    /// <summary>
    /// Alarm and system states of a Multilogger at the row's time.
    /// </summary>
    public class SpecialMLSample : SpecialSample
    {
        public bool AlarmOutputActive { get; }
        public bool SelfTestError { get; }
        public bool RTCError { get; }
        public bool EnableSignalActive { get; }
        /// <summary>
        /// Four flags make up the system error; the RTC error and the memory limit are shown on
        /// their own and do not count.
        /// </summary>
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
    }

    /// <summary>
    /// Alarm, system and modem states of a ULogger at the row's time.
    /// </summary>
    public class SpecialULSample : SpecialSample
    {
        private readonly Action<ModemSampleULogger> onModemSampleClicked;
        /// <summary>
        /// Stays null until SetModem is called; IsModemErr and ClickedOnMe both read it.
        /// </summary>
        private ModemSampleULogger modemSample;

        public bool LEDSignaling { get; private set; }
        // The ULogger reports no clock error.
        public bool RTCError => false;
        public bool LowBattery { get; private set; }
        /// <summary>
        /// The ULogger has no self-test flag, so only these three flags make up its system error.
        /// </summary>
        public bool SystemError => MeasurementError || ExternalPowerLost || ConfigurationError;

        /// <summary>
        /// The modem reported an error at this time.
        /// </summary>
        public bool IsModemErr => modemSample != null;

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
            // An empty battery and a low battery both set this flag, so the cell cannot tell the
            // two apart.
            LowBattery = alarm.LowBattery || alarm.EmptyBattery;
        }

        internal void SetModem(ModemSampleULogger modem)
        {
            modemSample = modem;
        }

        /// <summary>
        /// The user clicked the cell: shows its modem error.
        /// </summary>
        public void ClickedOnMe()
        {
            // Passes the modem sample as it stands, so the callback gets null when SetModem was
            // never called.
            onModemSampleClicked(modemSample);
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
                // AlarmAction.None and any other value give an empty text, so the cell shows
                // nothing.
                default:
                    return string.Empty;
            }
        }
    }
}
