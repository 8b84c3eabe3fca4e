/*
 * Runs a WPF application around a RecordGUIULoggerController. CreateRecord builds a synthetic
 * recording, and the controller receives it with the application dispatcher, a record file path
 * and a folder in the temp directory, an empty vision data model and an export command. Each
 * controller callback is answered with a message box. The controller's View fills the window,
 * app.Run blocks until that window closes, and only then is the controller disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI;
using Melvitia.RecordCodecs;
using Melvitia.Turtle.ControlLibrary.Wrappers;
using Melvitia.Types;
using Melvitia.Utils.ConvertUtils;
using VisionData = Melvitia.VisionDataModel.VisionDataModel;

namespace RecordViewer
{
    /// <summary>
    /// Does the host program's part: hands RecordGUI a ULogger recording and shows the module in a window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            var visionData = new VisionData();

            // Declared before it is assigned so the command's lambda can call back into its own
            // wrapper. The lambda only runs when the command executes, which is after the
            // assignment below.
            CommandStateProgressWrapper exportToDb = null;
            exportToDb = new CommandStateProgressWrapper(new RelayCommand(o =>
            {
                exportToDb.ChangeState(true);
                MessageBox.Show("The host exports the recording to its database here.");
                exportToDb.ChangeProgress(100);
                exportToDb.ChangeState(false);
            }));

            var controller = new RecordGUIULoggerController(CreateRecord(), app.Dispatcher,
                Path.Combine(Path.GetTempPath(), "ULogger example.rec"), visionData,
                exportToDb, Path.GetTempPath());
            controller.IOExceptionDelegate = message => Show(controller, message.ToString());
            controller.LicenceRestrictionDelegate = () => Show(controller, "This function needs a full licence.");
            // The controller passes a continue and a cancel callback, and exactly one of them is
            // invoked, with null, according to the Yes or No answer.
            controller.LotOfPagesAction = (yes, no) =>
            {
                bool ok = MessageBox.Show("The output has many pages. Continue?", "RecordViewer", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
                (ok ? yes : no)(null);
            };
            controller.CreateFileAction = path => MessageBox.Show("Created " + path);
            controller.FailCreateFileAction = e => MessageBox.Show(e.Message);

            app.Run(new Window { Title = "RecordViewer", Width = 1200, Height = 800, Content = controller.View });
            controller.Dispose();
        }

        private static void Show(RecordGUIController controller, string message)
        {
            MessageBox.Show(message);
            controller.SetWinFormsToHidden(false);
        }

        /// <summary>
        /// Three temperatures and a door contact sampled hourly over six weeks, with one alarm.
        /// </summary>
        private static RecordData CreateRecord()
        {
            // This is midnight 42 days ago. With 42 * 24 = 1008 hourly steps, the last sample
            // falls at 23:00 yesterday.
            var start = DateTime.Today.AddDays(-42);
            var channels = new List<Channel>
            {
                new Channel { Id = 4, DeviceId = 1, Kind = ChannelKind.Binary, Number = 4, Description = "Door", SignalName = "Door", StateHTitle = "Open", StateLTitle = "Closed" },
                new Channel { Id = 5, DeviceId = 1, Kind = ChannelKind.System },
            };
            for (int id = 1; id <= 3; id++)
            {
                channels.Add(new Channel { Id = id, DeviceId = 1, Kind = ChannelKind.Analog, Number = id, Description = "T" + id,
                    QuantityName = "Temperature", QuantityUnit = "°C", QuantityDecs = 1, HasAlarms = true });
            }

            var samples = new List<RecordSample>();
            for (int hour = 0; hour < 42 * 24; hour++)
            {
                var time = start.AddHours(hour);
                // Hour 500 is 20 days and 20 hours in, and it is the only hour with an alarm.
                bool alarm = hour == 500;
                for (int id = 1; id <= 3; id++)
                {
                    // Each channel swings around 4 * id with amplitude 1 and a period of about 75
                    // hours, so T2 starts at 8.0. The alarm hour adds 10.
                    float value = 4f * id + (float)Math.Sin(hour / 12.0) + (alarm ? 10f : 0f);
                    samples.Add(new ValueSample { ChannelId = id, DateTime = time, Value = new FloatWithState(value), Alarm1State = alarm });
                }
                // Because start is midnight, the door reads true for the samples from 00:00 to
                // 07:00 of each day.
                samples.Add(new BinarySample { ChannelId = 4, DateTime = time, State = hour % 24 < 8 });
                if (alarm)
                {
                    samples.Add(new AlarmSampleULogger { ChannelId = 5, DateTime = time, Action = AlarmAction.AlarmActivated, AcousticAlarmActive = true });
                }
            }

            return new RecordData(new RecordInfo("ULogger example recording"), null,
                new List<Device> { new Device { Id = 1, Type = DevType.ULOGGER, Description = "ULogger", SerialNumber = 1001 } },
                channels, samples);
        }
    }
}
