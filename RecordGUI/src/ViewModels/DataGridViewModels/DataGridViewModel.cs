/*
 * Backs a record's data table view. It builds a WinForms-hosted grid over the filtered record
 * data, keeps a go-to date and time in step with the selected row, and hosts a help panel chosen
 * by device type. The constructor first picks the help view model on the UI thread and wraps it in
 * a HelpView. It then builds the grid, seeds the go-to fields from the filtered data's earliest
 * time and creates the commands. Closing the help panel, or clicking a ULogger alarm sample, goes
 * through SetHelpPanel, which drives IsHelpVisible and its change event.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.ViewModels.DataGridViewModels.HelpViewModels;
using Melvitia.Record.RecordGUI.Views.DataGridViews;
using Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Types;
using System;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Melvitia.Record.RecordGUI.ViewModels.DataGridViewModels
{
    public class DataGridViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// UI dispatcher. The help panel and the grid are both created inside synchronous Invoke
        /// calls on it, so the constructor and Load block until that work is done.
        /// </summary>
        Dispatcher mainDispatcher;


        public RecordModel RecordData { get; private set; }

        public FilterViewModel FilterViewModel { get; protected set; }
        public HelpViewModel HelpViewModel { get; protected set; }

        public WinFormWrapper DataGrid
        {
            get
            {
                return dataGrid;
            }
            set
            {
                dataGrid = value;
                OnPropertyChanged("DataGrid");
            }
        }


        public event BoolChangeEventHandler ChangeIsHelpVisibleEvent;
        /// <summary>
        /// Setting the same value does nothing. A change raises PropertyChanged first and then
        /// ChangeIsHelpVisibleEvent with the new value. The constructor writes the field directly,
        /// so the initial false raises neither.
        /// </summary>
        public bool IsHelpVisible
        {
            get
            {
                return isHelpVisible;
            }
            set
            {
                if (isHelpVisible == value) return;
                isHelpVisible = value;
                OnPropertyChanged("IsHelpVisible");

                if (ChangeIsHelpVisibleEvent != null)
                    ChangeIsHelpVisibleEvent(this, new BoolChangeEventArgs(value));
            }
        }
        public ContentControl ContentHelp
        {
            get
            {
                return contentHelp;
            }
            set
            {
                if (contentHelp == value) return;
                contentHelp = value;
                OnPropertyChanged("ContentHelp");
            }
        }
        public TimeSpan GoToTime
        {
            get
            {
                return goToTime;
            }
            set
            {
                goToTime = value;
                OnPropertyChanged("GoToTime");
            }
        }
        public DateTime GoToDate
        {
            get
            {
                return goToDate;
            }
            set
            {
                goToDate = value;
                OnPropertyChanged("GoToDate");
            }
        }

        /// <summary>
        /// Works as a counter rather than a flag. Each true adds one, each false removes one
        /// without going below zero, and the getter reports hidden while any count remains. For
        /// example, true, true, false leaves the count at 1, so it still reads true.
        /// PropertyChanged is raised on every set, even when the result is unchanged.
        /// </summary>
        public bool WinFormsHidden
        {
            get => numberOfWinFormsHidden > 0;
            set
            {
                if (value) numberOfWinFormsHidden++;
                else if ( numberOfWinFormsHidden > 0) numberOfWinFormsHidden--;
                OnPropertyChanged("WinFormsHidden");
            }
        }

        private short numberOfWinFormsHidden = 0;
        private WinFormWrapper dataGrid;
        private bool isHelpVisible;
        private ContentControl contentHelp;
        private TimeSpan goToTime;
        private DateTime goToDate;

        public DataGridViewModel(RecordModel aRecordData, FilterViewModel filterViewModel, Dispatcher mainDispatcher)
        {
            this.mainDispatcher = mainDispatcher;
            RecordData = aRecordData;
            this.FilterViewModel = filterViewModel;
            isHelpVisible = false;

            // Each listed device type gets its own help view model. Any other type throws
            // NotImplementedException out of the constructor, so construction fails for such
            // records.
            this.mainDispatcher.Invoke(() =>
            {
                DevType devType = RecordData.RecordData.GetDeviceType();
                switch (devType)
                {
                    case DevType.RShark:
                    case DevType.RSLogger:
                        HelpViewModel = new RSLoggerHelpViewModel();
                        break;
                    case DevType.ULOGGER:
                        HelpViewModel = new ULoggerHelpViewModel(aRecordData);
                        break;
                    case DevType.MULTILOGGER:
                        HelpViewModel = new MultiloggerHelpViewModel();
                        break;
                    default:
                        throw new NotImplementedException("Not implement help panel for this device type " + devType.ToString());
                }
                // Closing from inside the help panel only hides it; the help view model is kept
                // and reused.
                HelpViewModel.OnCloseDelegate = () => {
                    SetHelpPanel(false);
                };
                ContentHelp = new HelpView() { DataContext = HelpViewModel };
            });

            Load();
            // The go-to fields start at the earliest filtered time and afterwards follow the
            // grid's selected row.
            SetGoToDateTime(aRecordData.FilteredRecordData.MinDateTime);
            initCommands();
            // Only a ULogger help panel can show the modem error of the clicked alarm sample; with
            // any other help type the click is ignored.
            RecordData.ClickedOnULAlarmSample += (object sender, RecordModel.ClickedOnULAlarmSampleEventArgs e) => {
                if (HelpViewModel is ULoggerHelpViewModel)
                {
                    (HelpViewModel as ULoggerHelpViewModel).SetContentOnModemError(e.SpecialULSample);
                    SetHelpPanel(true);
                }
                   
            };
        }
        #region Commands
        public RelayCommand GoToDateTimeCommand { get; private set; }

        private void initCommands()
        {
            GoToDateTimeCommand = new RelayCommand(o =>
            {
                // Joins the date part of GoToDate with the hours, minutes and seconds of GoToTime.
                // Any day count or fraction of a second in GoToTime is dropped, so 1.02:30:15
                // still targets 02:30:15.
                dataGrid.GoToRow(new DateTime(GoToDate.Year, GoToDate.Month, GoToDate.Day,GoToTime.Hours, GoToTime.Minutes, GoToTime.Seconds));
            });
        }

        #endregion

        /// <summary>
        /// Rebuilds the grid from the current filtered data, disposing any previous grid first. The
        /// new grid's row-selection event feeds SetGoToDateTime, and replacing DataGrid raises
        /// PropertyChanged so the view picks up the new control.
        /// </summary>
        public void Load()
        {
            mainDispatcher.Invoke(() =>
            {
                if (DataGrid != null && DataGrid.FirstDisplayedScrollingRowDateTimeCell != null)
                    new DateTime(DataGrid.FirstDisplayedScrollingRowDateTimeCell.DateTime.Ticks);
                if (DataGrid != null && DataGrid.SelectedRowDateTimeCell != null)
                    new DateTime(DataGrid.SelectedRowDateTimeCell.DateTime.Ticks);


                // создание и установка таблицы в параметр DataGrid

                if (DataGrid != null)
                    DataGrid.Dispose();
                DataGrid = new WinFormWrapper(RecordData.FilteredRecordData);
                DataGrid.SelectionRowChanged += DataGrid_SelectionRowChanged;
            });
        }

       

        private void DataGrid_SelectionRowChanged(object sender, TableSelectionEventArgs e)
        {
            SetGoToDateTime(e.DateTime);
        }

        /// <summary>
        /// Splits a timestamp into a time of day and a midnight date, dropping milliseconds:
        /// 14:03:27.450 gives GoToTime 14:03:27 and GoToDate at 00:00 of that day.
        /// </summary>
        private void SetGoToDateTime(DateTime aDateTime)
        {
            GoToTime = new TimeSpan(aDateTime.Hour, aDateTime.Minute, aDateTime.Second);
            GoToDate = new DateTime(aDateTime.Year, aDateTime.Month, aDateTime.Day);
        }
        /// <summary>
        /// Goes through IsHelpVisible, so the change event fires only when visibility actually
        /// changes.
        /// </summary>
        public void SetHelpPanel(bool isVisible)
        {
            if (isVisible)
            {
                IsHelpVisible = true;
            }
            else
            {
                IsHelpVisible = false;
            }
        }

        /// <summary>
        /// Resetting the counter makes WinFormsHidden read false again; the grid is disposed only
        /// if one was built.
        /// </summary>
        public void Dispose()
        {
            // Чтобы WinForms пересоздавались
            numberOfWinFormsHidden = 0; 
            if (dataGrid != null)
                dataGrid.Dispose();
        }
    }
}
