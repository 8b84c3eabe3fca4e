/*
 * Drives a help dialog for U logger tables that switches between three panels: a table help panel,
 * an error legend and a modem error detail panel. The panels are created once in the constructor
 * and are only swapped through Content, by the two commands, by closing and by
 * SetContentOnModemError. The modem error path fills the bindable text and visibility properties
 * from one modem sample. It then looks up that sample's device configuration through the owning
 * record model to name the SMS recipients that a message did not reach.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.Resources;
using Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews;
using Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews.SharedPnls;
using Melvitia.RecordCodecs;
using Melvitia.Types.ErrorCodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.ViewModels.DataGridViewModels.HelpViewModels
{
    public class ULoggerHelpViewModel : HelpViewModel
    {
        /// <summary>
        /// Panel instances are kept for the dialog's lifetime, so switching back shows the same
        /// objects rather than new ones.
        /// </summary>
        private ContentControl tablePnl;
        private ContentControl errorPnl;
        private ContentControl modemErrorPnl;
        private string time;
        private string code;
        /// <summary>
        /// Each visibility below mirrors one failure flag of the current modem sample.
        /// </summary>
        private Visibility sMSOfValueVisibility;
        private Visibility sMSOfOtherVisibility;
        private Visibility emailOfValueVisibility;
        private Visibility emailOfOtherVisibility;
        private Visibility dataVisibility;
        private Visibility dayLimitVisibility;
        private Visibility bufferFullVisibility;
        private Visibility notSentToRecipient1Visibility;
        private Visibility notSentToRecipient2Visibility;
        private Visibility notSentToRecipient3Visibility;
        private Visibility notSentToRecipient4Visibility;
        /// <summary>
        /// Recipient texts are filled per sample and name a recipient when the device configuration
        /// has one with the matching ID.
        /// </summary>
        private string notSentToRecipient1Text;
        private string notSentToRecipient2Text;
        private string notSentToRecipient3Text;
        private string notSentToRecipient4Text;

        public string Time { get { return time; } set { time = value; OnPropertyChanged(nameof(Time)); } }
        public string Code { get { return code; } set { code = value; OnPropertyChanged(nameof(Code)); } }
        public Visibility SMSOfValueVisibility { get { return sMSOfValueVisibility; } set { sMSOfValueVisibility = value; OnPropertyChanged(nameof(SMSOfValueVisibility)); } }
        public Visibility SMSOfOtherVisibility { get { return sMSOfOtherVisibility; } set { sMSOfOtherVisibility = value; OnPropertyChanged(nameof(SMSOfOtherVisibility)); } }
        public Visibility EmailOfValueVisibility { get { return emailOfValueVisibility; } set { emailOfValueVisibility = value; OnPropertyChanged(nameof(EmailOfValueVisibility)); } }
        public Visibility EmailOfOtherVisibility { get { return emailOfOtherVisibility; } set { emailOfOtherVisibility = value; OnPropertyChanged(nameof(EmailOfOtherVisibility)); } }
        public Visibility DataVisibility { get { return dataVisibility; } set { dataVisibility = value; OnPropertyChanged(nameof(DataVisibility)); } }
        public Visibility DayLimitVisibility { get { return dayLimitVisibility; } set { dayLimitVisibility = value; OnPropertyChanged(nameof(DayLimitVisibility)); } }
        public Visibility BufferFullVisibility { get { return bufferFullVisibility; } set { bufferFullVisibility = value; OnPropertyChanged(nameof(BufferFullVisibility)); } }
        public Visibility NotSentToRecipient1Visibility { get { return notSentToRecipient1Visibility; } set { notSentToRecipient1Visibility = value; OnPropertyChanged(nameof(NotSentToRecipient1Visibility)); } }
        public Visibility NotSentToRecipient2Visibility { get { return notSentToRecipient2Visibility; } set { notSentToRecipient2Visibility = value; OnPropertyChanged(nameof(NotSentToRecipient2Visibility)); } }
        public Visibility NotSentToRecipient3Visibility { get { return notSentToRecipient3Visibility; } set { notSentToRecipient3Visibility = value; OnPropertyChanged(nameof(NotSentToRecipient3Visibility)); } }
        public Visibility NotSentToRecipient4Visibility { get { return notSentToRecipient4Visibility; } set { notSentToRecipient4Visibility = value; OnPropertyChanged(nameof(NotSentToRecipient4Visibility)); } }
        public string NotSentToRecipient1Text { get { return notSentToRecipient1Text; } set { notSentToRecipient1Text = value; OnPropertyChanged(nameof(NotSentToRecipient1Text)); } }
        public string NotSentToRecipient2Text { get { return notSentToRecipient2Text; } set { notSentToRecipient2Text = value; OnPropertyChanged(nameof(NotSentToRecipient2Text)); } }
        public string NotSentToRecipient3Text { get { return notSentToRecipient3Text; } set { notSentToRecipient3Text = value; OnPropertyChanged(nameof(NotSentToRecipient3Text)); } }
        public string NotSentToRecipient4Text { get { return notSentToRecipient4Text; } set { notSentToRecipient4Text = value; OnPropertyChanged(nameof(NotSentToRecipient4Text)); } }


        /// <summary>
        /// Exposes the shared U logger device error code table by reference, keyed by integer code.
        /// </summary>
        public Dictionary<int, string> Errors { get { return ULoggerChannelErrorCodes.DEV_ERR_CODE; } }

        /// <summary>
        /// The owning record model; its RecordData gives the channel and device lists used to
        /// resolve recipients.
        /// </summary>
        public RecordModel RecordData { get; private set; }

        public ULoggerHelpViewModel(RecordModel aRecordData) : base()
        {
            RecordData = aRecordData;

            tablePnl = new ULoggerHelpTablePnl();
            errorPnl = new ErrorTableLegendPnl();
            modemErrorPnl = new ULoggerHelpModemErrorPnl();
            // Starts on the table panel.
            Content = tablePnl;

            // The commands only swap Content; they ignore their parameter and never replace the
            // panel objects.
            GoToErrorTableCommnad = new RelayCommand(o => Content = errorPnl);
            GoToBackCommnad = new RelayCommand(o => Content = tablePnl);
        }

        /// <summary>
        /// Resets to the table panel before closing, so a reopened dialog does not start on the
        /// legend or modem panel.
        /// </summary>
        public override void OnCloseCommand()
        {
            Content = tablePnl;
            base.OnCloseCommand();
        }

        public RelayCommand GoToErrorTableCommnad { get; private set; }

        public RelayCommand GoToBackCommnad { get; private set; }

        /// <summary>
        /// Entry point for a modem sample: it swaps in the modem panel and fills every modem
        /// property from that sample, replacing any values from a previous sample.
        /// </summary>
        internal void SetContentOnModemError(ModemSampleULogger specialULSample)
        {
            Content = this.modemErrorPnl;
            SetDataModemError(specialULSample);
        }

        private void SetDataModemError(ModemSampleULogger specialULSample)
        {
            Time = specialULSample.DateTime.ToString();
            // Formats the code as 0x plus eight upper-case hex digits, so 255 becomes 0x000000FF
            // and 3054 becomes 0x00000BEE.
            Code = string.Format("0x{0:X8}", specialULSample.ModemErrorCode);
            // Collapsed rather than Hidden takes unflagged lines out of the layout, so only
            // failures that occurred take up space.
            SMSOfValueVisibility = specialULSample.SendingAlarmSMSFailed ? Visibility.Visible : Visibility.Collapsed;
            SMSOfOtherVisibility = specialULSample.SendingOtherSMSFailed ? Visibility.Visible : Visibility.Collapsed;
            EmailOfValueVisibility = specialULSample.SendingAlarmEMailFailed ? Visibility.Visible : Visibility.Collapsed;
            EmailOfOtherVisibility = specialULSample.SendingOtherEMailFailed ? Visibility.Visible : Visibility.Collapsed;
            DataVisibility = specialULSample.SendingDataJSONFailed ? Visibility.Visible : Visibility.Collapsed;
            DayLimitVisibility = specialULSample.MessageLimitExceeded ? Visibility.Visible : Visibility.Collapsed;
            BufferFullVisibility = specialULSample.MessageBufferOverrun ? Visibility.Visible : Visibility.Collapsed;
            // Flags on the sample are numbered from zero but the properties from one: flag 0
            // drives recipient 1, up to flag 3 driving recipient 4.
            NotSentToRecipient1Visibility = specialULSample.NotSentToRecipient0 ? Visibility.Visible : Visibility.Collapsed;
            NotSentToRecipient2Visibility = specialULSample.NotSentToRecipient1 ? Visibility.Visible : Visibility.Collapsed;
            NotSentToRecipient3Visibility = specialULSample.NotSentToRecipient2 ? Visibility.Visible : Visibility.Collapsed;
            NotSentToRecipient4Visibility = specialULSample.NotSentToRecipient3 ? Visibility.Visible : Visibility.Collapsed;
            setRecipientsText(specialULSample);
        }

        /// <summary>
        /// Resolves the sample's channel, then its device, and reads the SMS recipients with IDs 0
        /// to 3 only when the device holds a U logger configuration; any missing link leaves the
        /// recipient null.
        /// </summary>
        private void setRecipientsText(ModemSampleULogger specialULSample)
        {
            Configuration.Types.MsgRecipient recip00 = null;
            Configuration.Types.MsgRecipient recip01 = null;
            Configuration.Types.MsgRecipient recip02 = null;
            Configuration.Types.MsgRecipient recip03 = null;
            // SingleOrDefault returns null when nothing matches but throws
            // InvalidOperationException when more than one channel, device or recipient shares an
            // ID.
            Channel channel = RecordData.RecordData.Channels.SingleOrDefault(ch => ch.Id == specialULSample.ChannelId);
            if (channel != null)
            {
                Device device = RecordData.RecordData.Devices.SingleOrDefault(d => d.Id == channel.DeviceId);
                if (device != null && device.Config is Configuration.Types.ULogger.ConfigurationULogger)
                {
                    Configuration.Types.ULogger.ConfigurationULogger cULogger = device.Config as Configuration.Types.ULogger.ConfigurationULogger;
                    recip00 = cULogger.Modem.SMSRecipients.SingleOrDefault(r => r.ID == 0);
                    recip01 = cULogger.Modem.SMSRecipients.SingleOrDefault(r => r.ID == 1);
                    recip02 = cULogger.Modem.SMSRecipients.SingleOrDefault(r => r.ID == 2);
                    recip03 = cULogger.Modem.SMSRecipients.SingleOrDefault(r => r.ID == 3);
                }
            }
            // When a recipient is found, the line reads a dash, the not-sent text, a colon and the
            // recipient's ToString. Otherwise it reads the dash, the not-sent text, the index word
            // and the index, such as 0. Both forms end in a period.
            NotSentToRecipient1Text = $"- {StrLocal.NotSentToRecip}{(recip00 != null ? ": " + recip00.ToString() : $" {StrLocal.OnIndex} 0")}.";
            NotSentToRecipient2Text = $"- {StrLocal.NotSentToRecip}{(recip01 != null ? ": " + recip01.ToString() : $" {StrLocal.OnIndex} 1")}.";
            NotSentToRecipient3Text = $"- {StrLocal.NotSentToRecip}{(recip02 != null ? ": " + recip02.ToString() : $" {StrLocal.OnIndex} 2")}.";
            NotSentToRecipient4Text = $"- {StrLocal.NotSentToRecip}{(recip03 != null ? ": " + recip03.ToString() : $" {StrLocal.OnIndex} 3")}.";
        }
    }
}
