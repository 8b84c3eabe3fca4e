/*
 * Prepares U logger records before the shared model computes its tables. It may extend the
 * record's end time to the device clock, and it collapses near-identical alarm samples that lie
 * within the same second. Grid building comes from the virtualized-channel base, and the
 * full-licence flag comes from the U logger part of the vision data.
 */
using Melvitia.Configuration.Types;
using Melvitia.RecordCodecs;
using Melvitia.VisionDataModel;
using System.Linq;

namespace Melvitia.Record.RecordGUI.Models.ULogger
{
    public class RecordULoggerModel : RecordWithVirtualizationChannelsModel
    {
        public override bool IsFullVersion { get { return VisionData.ULoggerData == null ? false : VisionData.ULoggerData.IsFullLicence; } }

        protected override int MaxChannelCount => 13;

        public RecordULoggerModel(RecordData aRecordData, string aSourceFileName, VisionDataModel.VisionDataModel aVisionData)
            : base(aRecordData, aSourceFileName, aVisionData)
        {
        }

        protected override void CompleteDataSample(RecordData aRecordData)
        {
            // When binary samples exist and device info is present, the device's own time becomes
            // MaxDateTime if it is later, so the record's range is never shorter than the device
            // clock.
            if (aRecordData.Samples.Exists(s => s is BinarySample)
                && aRecordData.DeviceInfo != null)
            {
                System.DateTime deviceTime = (aRecordData.DeviceInfo as IDeviceInfoWithDeviceTime).DeviceTime;
                if (aRecordData.MaxDateTime < deviceTime)
                {
                    aRecordData.MaxDateTime = deviceTime;
                }
            }

            // Удаление дубликатов аварийных записей
            var levelAlarmSample = aRecordData.Samples.Where(s => s is AlarmSampleULogger).Select(s => s as AlarmSampleULogger).ToList();
            bool hasRemove = false;
            AlarmSampleULogger previosLevelAlarmSample = null;
            // Walks a copied list, so removing from Samples does not disturb the loop. Two
            // neighbours merge only if they share the same seconds field, lie less than a second
            // apart and match on every alarm and error flag. For example, 10:00:05.200 and
            // 10:00:05.700 qualify, but 10:00:05.900 and 10:00:06.100 do not.
            foreach (AlarmSampleULogger curAS in levelAlarmSample)
            {
                // есть ли предыдущая запись
                if (previosLevelAlarmSample != null)
                {
                    double diff = (previosLevelAlarmSample.DateTime - curAS.DateTime).TotalSeconds;
                    if (previosLevelAlarmSample.DateTime.Second == curAS.DateTime.Second
                        && -1 < diff && diff < 1
                        && previosLevelAlarmSample.Alarm1States == curAS.Alarm1States
                        && previosLevelAlarmSample.Alarm2States == curAS.Alarm2States
                        && previosLevelAlarmSample.AcousticAlarmActive == curAS.AcousticAlarmActive
                        && previosLevelAlarmSample.MeasurementError == curAS.MeasurementError
                        && previosLevelAlarmSample.ConfigurationError == curAS.ConfigurationError
                        && previosLevelAlarmSample.EmptyBattery == curAS.EmptyBattery
                        && previosLevelAlarmSample.LowBattery == curAS.LowBattery
                        && previosLevelAlarmSample.MemoryLimitExceeded == curAS.MemoryLimitExceeded
                        && previosLevelAlarmSample.ExternalPowerError == curAS.ExternalPowerError
                        && previosLevelAlarmSample.OpticalAlarmActive == curAS.OpticalAlarmActive
                        )
                    {
                        // A pair merges only if at least one side has Action None. If the current
                        // sample is None, it is dropped and the previous one stays as the base;
                        // otherwise the previous None sample is dropped and the current one takes
                        // its earlier time.
                        if (previosLevelAlarmSample.Action == AlarmAction.None || curAS.Action == AlarmAction.None)
                        {
                            if (curAS.Action == AlarmAction.None)
                            {
                                aRecordData.Samples.Remove(curAS);
                                hasRemove = true;
                            }

                            if (previosLevelAlarmSample.Action == AlarmAction.None && hasRemove == false)
                            {
                                curAS.DateTime = previosLevelAlarmSample.DateTime;
                                aRecordData.Samples.Remove(previosLevelAlarmSample);
                            }
                        }
                    }
                }

                // A removed sample never becomes the comparison base, so a run of matching None
                // samples collapses into the first one.
                if (hasRemove == false)
                    previosLevelAlarmSample = curAS;
                hasRemove = false;
            }
        }
    }
}
