/*
 * Builds small in-memory recordings for tests, one builder per device family, each returning a new
 * RecordData from a record name, optional device info, devices, channels and samples. The channel
 * and sample helpers fix the quantity and signal settings and stamp every sample as a whole-minute
 * offset from the shared start T0. Every sample's ChannelId matches an Id in the same builder's
 * channel list, and every channel's DeviceId matches a Device Id there. Alarm, modem and
 * interruption samples are attached to each recording's System channel.
 */
using System;
using System.Collections.Generic;
using Melvitia.RecordCodecs;
using Melvitia.Types;
using Melvitia.Utils.ConvertUtils;

namespace RecordGUI.Tests
{
    /// <summary>
    /// Small recordings of each device family, built as a decoder would hand them over.
    /// </summary>
    internal static class TestRecords
    {
        /// <summary>
        /// Fixed start time so that expected sample times are deterministic; for example, Value(1,
        /// 2, 22f) is stamped T0 plus two minutes, which is 10:02 on this date.
        /// </summary>
        public static readonly DateTime T0 = new DateTime(2026, 1, 5, 10, 0, 0);

        /// <summary>
        /// Every analog channel gets the same quantity: Temperature in C with one decimal, and
        /// HasAlarms set; only isAverage varies. In ULogger, the channel T1 appears with Id 1 on
        /// device 1 and with Id 11 on device 2, sharing number 1.
        /// </summary>
        public static Channel Analog(int id, int deviceId, int number, string description, bool isAverage = false) =>
            new Channel { Id = id, DeviceId = deviceId, Kind = ChannelKind.Analog, Number = number, Description = description,
                QuantityName = "Temperature", QuantityUnit = "C", QuantityDecs = 1, IsAverageValue = isAverage, HasAlarms = true };

        /// <summary>
        /// Binary channels all share the signal name Door, with StateHTitle set to Open and
        /// StateLTitle set to Closed.
        /// </summary>
        public static Channel Binary(int id, int deviceId, int number, string description) =>
            new Channel { Id = id, DeviceId = deviceId, Kind = ChannelKind.Binary, Number = number, Description = description,
                SignalName = "Door", StateHTitle = "Open", StateLTitle = "Closed" };

        /// <summary>
        /// Sets only Id, DeviceId and Kind, leaving every quantity and signal field at its default.
        /// </summary>
        public static Channel System(int id, int deviceId) =>
            new Channel { Id = id, DeviceId = deviceId, Kind = ChannelKind.System };

        /// <summary>
        /// The float is wrapped in FloatWithState, and only Alarm1State can be raised. For example,
        /// Value(1, 1, 21f, alarm1: true) gives channel 1 the value 21 at 10:01 with alarm 1 set.
        /// </summary>
        public static ValueSample Value(int channelId, int minute, float value, bool alarm1 = false) =>
            new ValueSample { ChannelId = channelId, DateTime = T0.AddMinutes(minute), Value = new FloatWithState(value), Alarm1State = alarm1 };

        /// <summary>
        /// Stamps a binary state in the same way as Value; State(2, 1, true) sets D1 to true at
        /// 10:01.
        /// </summary>
        public static BinarySample State(int channelId, int minute, bool state) =>
            new BinarySample { ChannelId = channelId, DateTime = T0.AddMinutes(minute), State = state };

        /// <summary>
        /// ULogger with two configuration snapshots: T1 in both, D1 in the first; an alarm at minute 1, a modem error at minute 2.
        /// </summary>
        public static RecordData ULogger() => new RecordData(new RecordInfo("UL record"), null,
            new List<Device>
            {
                new Device { Id = 1, Type = DevType.ULOGGER, Description = "ULogger", SerialNumber = 1001 },
                new Device { Id = 2, Type = DevType.ULOGGER, Description = "ULogger", SerialNumber = 1001 },
            },
            new List<Channel> { Analog(1, 1, 1, "T1"), Binary(2, 1, 2, "D1"), System(3, 1), Analog(11, 2, 1, "T1"), System(13, 2) },
            new List<RecordSample>
            {
                Value(1, 0, 20.5f), State(2, 0, true),
                Value(1, 1, 21f, alarm1: true),
                new AlarmSampleULogger { ChannelId = 3, DateTime = T0.AddMinutes(1), Action = AlarmAction.AlarmActivated, AcousticAlarmActive = true },
                Value(11, 2, 22f),
                new ModemSampleULogger { ChannelId = 13, DateTime = T0.AddMinutes(2), ModemErrorCode = 0x10, SendingAlarmSMSFailed = true },
            });

        /// <summary>
        /// RSLogger with T1 and D1, interrupted between minute 1 and minute 2.
        /// </summary>
        public static RecordData RSLogger() => new RecordData(new RecordInfo("RS record"), null,
            new List<Device> { new Device { Id = 1, Type = DevType.RSLogger, Description = "RSLogger", SerialNumber = 2002 } },
            new List<Channel> { Analog(1, 1, 1, "T1"), Binary(2, 1, 2, "D1"), System(3, 1) },
            new List<RecordSample>
            {
                Value(1, 0, 20f), State(2, 0, false),
                Value(1, 1, 21f), State(2, 1, true),
                new InterruptionSample { ChannelId = 3, DateTime = T0.AddMinutes(1).AddSeconds(30), Description = "Power off" },
                Value(1, 2, 22f), State(2, 2, true),
            });

        /// <summary>
        /// Multilogger with an average channel and an alarm at minute 1; the device clock is later than the last sample.
        /// </summary>
        public static RecordData Multilogger() => new RecordData(new RecordInfo("ML record"), new DeviceInfo { DeviceTime = T0.AddMinutes(10) },
            new List<Device> { new Device { Id = 1, Type = DevType.MULTILOGGER, Description = "Multilogger", SerialNumber = 3003 } },
            new List<Channel> { Analog(1, 1, 1, "A1", isAverage: true), Binary(2, 1, 2, "D1"), System(3, 1) },
            new List<RecordSample>
            {
                new AverageValueSample { ChannelId = 1, DateTime = T0, Value = new FloatWithState(5f), ValueMin = new FloatWithState(4f), ValueMax = new FloatWithState(6f) },
                State(2, 0, false),
                new AlarmSampleMultilogger { ChannelId = 3, DateTime = T0.AddMinutes(1), Action = AlarmAction.AlarmActivated, AudioAlarmActive = true, RtcError = true },
                State(2, 1, true),
            });

        /// <summary>
        /// Commeter with two channels sampled at minutes 0 and 1.
        /// </summary>
        public static RecordData Commeter() => new RecordData(new RecordInfo("CM record"), null,
            new List<Device> { new Device { Id = 1, Type = DevType.Commeter, Kind = 7, Description = "Commeter", SerialNumber = 4004 } },
            new List<Channel> { Analog(1, 1, 1, "T1"), Analog(2, 1, 2, "T2") },
            new List<RecordSample> { Value(1, 0, 1f), Value(2, 0, 2f), Value(2, 1, 3f), Value(1, 1, 4f) });

        /// <summary>
        /// Multilogger passes this as the second RecordData argument, while the other builders pass
        /// null.
        /// </summary>
        private class DeviceInfo : IDeviceInfoWithDeviceTime
        {
            /// <summary>
            /// Multilogger sets this to T0 plus ten minutes, which is 10:10, nine minutes after its
            /// last sample at 10:01.
            /// </summary>
            public DateTime DeviceTime { get; set; }
        }
    }
}
