/*
 * Completes a Multilogger recording after import. It reports the full version from the licence
 * flag on the session's Multilogger data, treating missing data as not full, and allows up to 16
 * channels on a virtualized screen. CompleteDataSample first moves the record's end time out to
 * the device clock when binary samples are present. It then merges alarm samples that repeat the
 * same states within the same second.
 */
using Melvitia.RecordCodecs;
using Melvitia.VisionDataModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Record.RecordGUI.Models.Multilogger
{





    /// <summary>
    /// Model dla nagrania typu Multilogger
    /// </summary>
    public class RecordMultiloggerModel : RecordWithVirtualizationChannelsModel
    {
        /// <summary>
        /// Zarejestrowana wersja FULL
        /// </summary>
        public override bool IsFullVersion => VisionData.MultiLoggerData?.IsFullLicence ?? false;


        /// <summary>
        /// Maksymalna ilość Channels na ekranie z virtualizacją
        /// </summary>
        protected override int MaxChannelCount => 16;



        /// <summary>
        /// Konstructor RecordMultiloggerModel
        /// </summary>
        /// <param name="aRecordData"></param>
        /// <param name="aSourceFileName"></param>
        /// <param name="aVisionData"></param>
        public RecordMultiloggerModel(RecordData aRecordData, string aSourceFileName, VisionDataModel.VisionDataModel aVisionData) : base(aRecordData, aSourceFileName, aVisionData)
        {
        }

        /// <summary>
        /// Metoda do zakończenia importu rekordu typu Multilogger
        /// </summary>
        /// <param name="aRecordData"></param>
        protected override void CompleteDataSample(RecordData aRecordData)
        {
            bool delete = false;

            AlarmSampleMultilogger previus = null;


            if(aRecordData.Samples.Exists(s => s is BinarySample) && aRecordData.DeviceInfo != null)
            {
                // DeviceInfo must implement IDeviceInfoWithDeviceTime here, because any other type
                // makes the cast yield null and the DeviceTime read throw. MaxDateTime is only
                // ever moved later, never earlier.
                DateTime deviceTime = (aRecordData.DeviceInfo as IDeviceInfoWithDeviceTime).DeviceTime;
                if(aRecordData.MaxDateTime < deviceTime)
                {
                    aRecordData.MaxDateTime = deviceTime;
                }
            }


            //zmiana na przerwy sekundowe

            List<AlarmSampleMultilogger> samples = aRecordData.Samples.Where(s => s is AlarmSampleMultilogger).Select(s => s as AlarmSampleMultilogger).ToList();

            // The loop walks a snapshot list, so removing entries from aRecordData.Samples inside
            // it does not disturb the iteration.
            foreach (AlarmSampleMultilogger alarm in samples)
            {
                //sprawdzenie czy wpisny sample mają identyczne dane poza date i jeżeli tak to usunięcie ich
                if (previus != null)
                {
                    double second = (previus.DateTime - alarm.DateTime).TotalSeconds;
                    // Both time checks are needed. Samples at 10:00:05.9 and 10:00:06.1 are 0.2 s
                    // apart but differ in the seconds field, so both are kept. Equal seconds
                    // fields alone could belong to different minutes, which the under-one-second
                    // check rules out.
                    if (previus.DateTime.Second == alarm.DateTime.Second && -1 < second && second < 1 &&
                        previus.Alarm1States == alarm.Alarm1States && previus.Alarm2States == alarm.Alarm2States && previus.AudioAlarmActive == alarm.AudioAlarmActive &&
                        previus.AlarmOutputActive == alarm.AlarmOutputActive && previus.MeasurementError == alarm.MeasurementError && previus.ConfigurationError == alarm.ConfigurationError &&
                        previus.RtcError == alarm.RtcError && previus.SelfTestError == alarm.SelfTestError && previus.MemoryLimitReached == alarm.MemoryLimitReached &&
                        previus.ExternalPowerLost == alarm.ExternalPowerLost && previus.EnableSignalActive == alarm.EnableSignalActive)
                    {
                        // When neither sample has the None action, both are kept. Example: a None
                        // sample at 10:00:05.2 followed by a matching sample with another action
                        // at 10:00:05.7 leaves one sample, timed 10:00:05.2 and carrying the later
                        // action.
                        if (previus.Action == AlarmAction.None || alarm.Action == AlarmAction.None)
                        {
                            if (alarm.Action == AlarmAction.None)
                            {

                                aRecordData.Samples.Remove(alarm);


                                delete = true;
                            }
                            //usuniecie sampla wcześniej w logach

                            if (previus.Action == AlarmAction.None && !delete)
                            {
                                alarm.DateTime = previus.DateTime;
                                aRecordData.Samples.Remove(previus);

                            }
                        }
                    }
                }

                // A removed sample never becomes previus, so every sample in a run of None
                // duplicates is compared against, and folded into, the first one kept.
                if (!delete)
                {
                    previus = alarm;
                }
                delete = false;
            }
        }
    }
}
