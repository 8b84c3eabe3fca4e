/*
 * Extends a channel filter entry with an optional comment. Add and Remove only toggle IsComment,
 * so the comment text is kept when the flag is cleared. Deselecting the channel through
 * ChangeSelectedCommand also clears the flag.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;

namespace Melvitia.Record.RecordGUI.ViewModels.ExportAndReportViewModels
{
    internal class ReportChannelFilterModel : ChannelFilterModel
    {
        public RelayCommand AddCommentCommand { get; private set; }
        public RelayCommand RemoveCommentCommand { get; private set; }
        public RelayCommand ChangeSelectedCommand { get; private set; }

        private bool isComment;
        private string comment;

        public string Comment { get => comment; set { comment = value; OnPropertyChanged("Comment"); } }
        public bool IsComment { get => isComment; set { isComment = value; OnPropertyChanged("IsComment"); } }

        public ReportChannelFilterModel(Channel aRecordCodecsChannel) : base(aRecordCodecsChannel)
        {
            // Sets the backing fields directly, so no change notifications are raised during
            // construction.
            isComment = false;
            comment = string.Empty;

            AddCommentCommand = new RelayCommand(o =>
            {
                IsComment = true;
            });

            RemoveCommentCommand = new RelayCommand(o =>
            {
                IsComment = false;
            });

            ChangeSelectedCommand = new RelayCommand(o =>
            {
                // Reads IsSelected as it is when the command runs. Reselecting a channel does not
                // turn IsComment back on.
                if (IsSelected == false)
                    IsComment = false;
            });
        }
    }
}
