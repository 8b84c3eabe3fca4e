/*
 * Hosts a Windows Forms grid inside a WPF control and shows the commonModel table in it through
 * virtual mode. Columns come from the model's device column list, and each cell value is fetched
 * on demand from commonModel.Data by row and column index. The time-based navigation methods
 * (FirstDisplayedRow, SelectRow, GoToRow) share one linear search over the DateTimeCell in each
 * row's first element. A selection change reports that row's time through SelectionRowChanged. The
 * grid subclass and the cell classes below do the painting: interrupt cells get a tinted
 * background, and the two special sample cells draw rows of status squares.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Record.RecordGUI.Resources;
using UserControl = System.Windows.Controls.UserControl;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews
{
    /// <summary>
    /// Interaction logic for WinFormWrapper.xaml
    /// </summary>
    public partial class WinFormWrapper : UserControl, IDisposable
    {
        /// <summary>
        /// Supplies both the column list and the rows. Each row is an object array whose element j
        /// is shown in grid column j, and rows with a timestamp hold a DateTimeCell in element 0.
        /// </summary>
        private CommonModel commonModel;
        private System.Windows.Forms.DataGridView dataGrid;
        /// <summary>
        /// Raised only when the newly selected row's first cell holds a DateTimeCell, and carries
        /// that cell's DateTime.
        /// </summary>
        public event EventHandler<TableSelectionEventArgs> SelectionRowChanged;

        public DateTimeCell FirstDisplayedScrollingRowDateTimeCell
        {
            get
            {
                // FirstDisplayedScrollingRowIndex can be negative when no row is shown, and the
                // grid's RowCount comes from CountRows rather than Data.Count, so both bounds are
                // checked before indexing.
                if (0 <= dataGrid.FirstDisplayedScrollingRowIndex
                    && dataGrid.FirstDisplayedScrollingRowIndex < commonModel.Data.Count)
                {
                    object[] row = commonModel.Data[dataGrid.FirstDisplayedScrollingRowIndex];
                    if (row.Count() > 0 && row[0] is DateTimeCell)
                    {
                        return row[0] as DateTimeCell;
                    }
                }
                return null;
            }
        }

        public DateTimeCell SelectedRowDateTimeCell
        {
            get
            {
                // MultiSelect is off, so SelectedRows holds at most one row. Null is returned when
                // nothing is selected or the row has no DateTimeCell.
                if (dataGrid.SelectedRows.Count > 0 && dataGrid.SelectedRows[0].Index < commonModel.Data.Count)
                {
                    object[] row = commonModel.Data[dataGrid.SelectedRows[0].Index];
                    if (row.Count() > 0 && row[0] is DateTimeCell)
                    {
                        return row[0] as DateTimeCell;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Columns are built before setDataDataGrid sets RowCount from the model, and the grid is
        /// attached to hostWrapper only after it is fully configured.
        /// </summary>
        public WinFormWrapper(CommonModel commonModel)
        {
            this.commonModel = commonModel;
            InitializeComponent();
            dataGrid = new WFDataGrid();
            dataGrid.AutoSize = true;
            dataGrid.BackgroundColor = Color.White;
            dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGrid.MultiSelect = false;

            dataGrid.SelectionChanged += new EventHandler(dataGrid_SelectionChanged);

            // DoubleBuffered is a protected Control property, so it is set through reflection to
            // cut flicker while the grid repaints.
            dataGrid.GetType().GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dataGrid, true, null);

            var SELECTED_CELL_FORE_COLOR = System.Windows.Media.Brushes.Black.Color;
            // Selected cells and row headers get black text on the WindowBackground color instead
            // of the system highlight. FindResource throws if that key cannot be resolved.
            var SELECTED_CELL_BG_COLOR = ((System.Windows.Media.SolidColorBrush)this.FindResource("WindowBackground")).Color;
            var SELECTED_ROW_BG_COLOR = ((System.Windows.Media.SolidColorBrush)this.FindResource("WindowBackground")).Color;
            // Each WPF color is rebuilt as a System.Drawing color from its alpha, red, green and
            // blue bytes.
            dataGrid.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(SELECTED_CELL_FORE_COLOR.A, SELECTED_CELL_FORE_COLOR.R, SELECTED_CELL_FORE_COLOR.G, SELECTED_CELL_FORE_COLOR.B);
            dataGrid.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(SELECTED_CELL_BG_COLOR.A, SELECTED_CELL_BG_COLOR.R, SELECTED_CELL_BG_COLOR.G, SELECTED_CELL_BG_COLOR.B);
            dataGrid.RowHeadersDefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(SELECTED_ROW_BG_COLOR.A, SELECTED_ROW_BG_COLOR.R, SELECTED_ROW_BG_COLOR.G, SELECTED_ROW_BG_COLOR.B);

            setHeaderDataGrid(dataGrid);
            setDataDataGrid(dataGrid);

            hostWrapper.Child = dataGrid;

            // Because Focused property of winformwrapper/dataGrid becomes to false after data updating
            // and we wanna remain focusable state of dataGrid.
            this.Loaded += WinFormWrapper_Loaded;

            // Because Focused property of winformwrapper/dataGrid becomes to false after scroll
            dataGrid.Scroll += dataGrid_Scroll;
        }

        /// <summary>
        /// Gives keyboard focus back to the grid whenever it scrolls without having it.
        /// </summary>
        private void dataGrid_Scroll(object sender, ScrollEventArgs e)
        {
            if (!dataGrid.Focused)
            {
                dataGrid.Focus();
            }
        }

        private void dataGrid_SelectionChanged(object sender, EventArgs e)
        {
            // Both counts are checked because the selection may be empty. In virtual mode, reading
            // Cells[0].Value raises CellValueNeeded, so the time comes from commonModel.Data.
            if (dataGrid.SelectedRows.Count > 0 && dataGrid.SelectedRows[0].Cells.Count > 0)
            {
                if (dataGrid.SelectedRows[0].Cells[0].Value is DateTimeCell && SelectionRowChanged != null)
                {
                    SelectionRowChanged.Invoke(this, new TableSelectionEventArgs((dataGrid.SelectedRows[0].Cells[0].Value as DateTimeCell).DateTime));
                }
            }
        }

        /// <summary>
        /// If row 0 is selected when the control loads, the selection is cleared so no row starts
        /// highlighted. Any SelectionChanged this causes finds no selected row, so nothing is
        /// raised.
        /// </summary>
        private void WinFormWrapper_Loaded(object sender, RoutedEventArgs e)
        {
            if (dataGrid != null && dataGrid.Rows.Count > 0 && dataGrid.SelectedRows.Count > 0 && dataGrid.SelectedRows[0].Index == 0)
            {
                dataGrid.ClearSelection();
            }

            // Reference above
            if (!dataGrid.Focused)
            {
                dataGrid.Focus();
            }
        }

        /// <summary>
        /// Adds one grid column per model column, in the model's order, which keeps grid column j
        /// aligned with element j of each data row. Every column is read-only, and the cell
        /// template depends on the column type.
        /// </summary>
        private void setHeaderDataGrid(System.Windows.Forms.DataGridView dataGrid)
        {
            foreach (ColumnDataGrid column in commonModel.Header.Device.Columns)
            {
                var col = new DataGridViewColumn();
                if (column is DateTimeColumn)
                {
                    col = new DataGridViewColumn(new DataGridDateTimeCell());
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    col.Width = 160; // Not autosize because at first view we can have only one row in the table without available data
                    col.HeaderText = column.ToString();
                    // Frozen keeps the time column in view during horizontal scrolling.
                    col.Frozen = true;
                }
                else if (column is SpecialChannel)
                {
                    // Special channels get a dedicated cell type. The two logger kinds use
                    // localized headers instead of the column's own text.
                    if (column is InterruptChannel)
                    {
                        col = new DataGridViewColumn(new DataGridTextCell());
                        col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        col.Width = 300; // Not autosize because at first view we can have only one row in the table without available data
                        col.HeaderText = column.ToString();
                    }
                    else if (column is MultiloggerSpecialChannel)
                    {
                        col = new DataGridViewColumn(new DataGridViewSpecialMLSampleCell());
                        col.Width = 500;
                        col.HeaderText = StrLocal.FixRecGUIDataGridSpecialMLChannelHeader;
                    }
                    else if (column is ULoggerSpecialChannel)
                    {
                        col = new DataGridViewColumn(new DataGridViewSpecialULSampleCell());
                        col.Width = 500;
                        col.HeaderText = StrLocal.FixRecGUIDataGridSpecialULChannelHeader;
                        // The GSM suffix is appended only when the model reports GSM errors.
                        if (commonModel.HasGSMErrors)
                        {
                            col.HeaderText += "            GSM";
                        }
                    }
                    else
                    {
                        // Any other special channel type aborts construction of the whole wrapper.
                        throw new NotImplementedException("Not impleneted for this type of column: " + column.ToString());
                    }
                }
                else
                {
                    col = new DataGridViewColumn(new DataGridViewSampleWithAlarmsCell());
                    col.HeaderText = column.ToString();
                    // Ordinary channels share the alarm-aware cell. Binary columns are 100 wide,
                    // analog ones are 200 when they show an average value and 150 otherwise, and
                    // any other channel type keeps the default width.
                    if (column is BinaryChannel)
                    {

                        col.Width = 100;
                    }
                    else if (column is AnalogChannel)
                    {
                        if ((column as AnalogChannel).IsAverageValue)
                        {
                            col.Width = 200; // Not autosize because at first view we can have only one row in the table without available data
                        }
                        else
                        {
                            col.Width = 150; // Not autosize because at first view we can have only one row in the table without available data
                        }
                    }
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                }

                col.ReadOnly = true;
                dataGrid.Columns.Add(col);
            }

        }

        private void setDataDataGrid(System.Windows.Forms.DataGridView dataGrid)
        {
            // In virtual mode the grid stores no values. It raises CellValueNeeded for each cell
            // it needs, and dataGrid_CellValueNeeded answers from commonModel.Data.
            dataGrid.VirtualMode = true;
            // No blank new-row line is added at the bottom, so the grid's rows are exactly those
            // set through RowCount.
            dataGrid.AllowUserToAddRows = false;

            // DisplayedCells because First - at first view we can have only one row in the table without available data
            dataGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;

            dataGrid.Dock = DockStyle.Fill;

            dataGrid.CellValueNeeded += new DataGridViewCellValueEventHandler(dataGrid_CellValueNeeded);
            // CountRows is separate from Data.Count. The value lookup and the selection properties
            // check Data.Count, so any extra grid rows show empty cells.
            dataGrid.RowCount = commonModel.CountRows;
        }

        /// <summary>
        /// Rows beyond Data and columns beyond a row's length get null and show as empty cells. For
        /// example, a five-element row under seven columns leaves columns 5 and 6 blank.
        /// </summary>
        private void dataGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < commonModel.Data.Count)
            {
                object[] row = commonModel.Data[e.RowIndex];
                if (e.ColumnIndex < row.Count())
                {
                    e.Value = row[e.ColumnIndex];
                }
                else
                {
                    e.Value = null;
                }
            }
            else
            {
                e.Value = null;
            }
        }

        /// <summary>
        /// Scans linearly for the first row, in list order, whose first-cell time is at or after
        /// aDateTime. Rows without a DateTimeCell are skipped, and the !result test stops the loop
        /// at the first hit. It returns false with MinValue when Data is empty, row 0 has no
        /// DateTimeCell, or aDateTime precedes row 0. It returns false with MaxValue when no row
        /// reaches aDateTime.
        /// </summary>
        private bool FindRow(DateTime aDateTime, out int index, out DateTime dateTimeOfIndex)
        {
            index = 0;
            dateTimeOfIndex = DateTime.MinValue;
            bool result = false;
            if (commonModel.Data.Count > 0 && commonModel.Data[0].Count() > 0 && commonModel.Data[0][0] is DateTimeCell && (commonModel.Data[0][0] as DateTimeCell).DateTime <= aDateTime)
            {
                dateTimeOfIndex = DateTime.MaxValue;
                for (int i = 0; !result && i < commonModel.Data.Count; i++)
                {
                    if (commonModel.Data[i].Count() > 0 && commonModel.Data[i][0] is DateTimeCell)
                    {
                        var dateTime = (commonModel.Data[i][0] as DateTimeCell).DateTime;
                        // For rows at 10:00, 10:05 and 10:10, a target of 10:07 gives index 2 and
                        // 10:10. A target of 10:15 gives false with MaxValue, and 9:00 gives false
                        // with MinValue.
                        if (dateTime >= aDateTime)
                        {
                            result = true;
                            index = i;
                            dateTimeOfIndex = dateTime;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Scrolls so that an exact match is the top row; otherwise the row just before the first
        /// later one goes to the top. With rows 10:00, 10:05 and 10:10 and a target of 10:07, row 1
        /// goes to the top. When nothing is found the view stays put.
        /// </summary>
        public void FirstDisplayedRow(DateTime aDateTime)
        {
            int rowIndex;
            DateTime dateTime;
            if (FindRow(aDateTime, out rowIndex, out dateTime))
            {
                if (dateTime == aDateTime)
                {
                    dataGrid.FirstDisplayedScrollingRowIndex = rowIndex;
                }
                else// position of table is lower than aDateTime
                {
                    // This index is never negative: a hit at row 0 means row 0's time is both at
                    // most and at least aDateTime, so that case takes the exact branch.
                    dataGrid.FirstDisplayedScrollingRowIndex = rowIndex - 1;
                }
            }
        }

        /// <summary>
        /// Selects only an exact time match, replacing any previous selection; otherwise the
        /// selection is left as it was. Setting Selected raises SelectionChanged, so
        /// SelectionRowChanged fires for the new row.
        /// </summary>
        internal void SelectRow(DateTime aDateTime)
        {
            int rowIndex;
            DateTime dateTime;
            if (FindRow(aDateTime, out rowIndex, out dateTime) && dateTime == aDateTime)
            {
                dataGrid.ClearSelection();
                dataGrid.Rows[rowIndex].Selected = true;
            }
        }

        /// <summary>
        /// Unlike SelectRow, this clears the selection first, so only an exact match ends up
        /// selected; a near match is just scrolled into view.
        /// </summary>
        public void GoToRow(DateTime aDateTime)
        {
            dataGrid.ClearSelection();
            int rowIndex;
            DateTime dateTime;
            if (this.FindRow(aDateTime, out rowIndex, out dateTime))
            {
                if (dateTime == aDateTime)
                {
                    dataGrid.Rows[rowIndex].Selected = true;
                }
                // DisplayedRowCount(false) counts fully visible rows, and the target is placed
                // about half a page down. With 20 visible rows, row 40 scrolls to top row 30,
                // while row 5 clamps the top to 0.
                int DisplayedRows = dataGrid.DisplayedRowCount(false);
                if (rowIndex - DisplayedRows / 2 > 0)
                {
                    dataGrid.FirstDisplayedScrollingRowIndex = rowIndex - DisplayedRows / 2;
                }
                else
                {
                    dataGrid.FirstDisplayedScrollingRowIndex = 0;
                }
            }
            else
            {
                // On failure, FindRow's dateTimeOfIndex tells the cases apart. MinValue means row
                // 0 has no DateTimeCell or aDateTime is earlier than it, so the top is shown.
                // MaxValue means no row reaches aDateTime, so the view goes to the last grid row.
                if (commonModel.Data.Count > 0)
                {
                    if (dateTime == DateTime.MinValue)//Before first row
                    {
                        dataGrid.FirstDisplayedScrollingRowIndex = 0;
                    }
                    else//After last row
                    {
                        dataGrid.FirstDisplayedScrollingRowIndex = dataGrid.RowCount - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the grid and its host and drops both references. The properties and navigation
        /// methods dereference dataGrid, so the wrapper must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            if (dataGrid != null)
            {
                dataGrid.Dispose();
            }
            dataGrid = null;
            hostWrapper.Dispose();
            commonModel = null;
        }
    }

    /// <summary>
    /// Grid subclass that tints the background of any cell whose value is a Cell flagged Interrupt.
    /// The style is changed before the base call so the default painting uses it.
    /// </summary>
    public class WFDataGrid : System.Windows.Forms.DataGridView
    {
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            if (e != null && e.Value is Cell && (e.Value as Cell).Interrupt)
            {
                e.CellStyle.BackColor = Color.LightSalmon;
            }

            base.OnCellPainting(e);
        }
    }

    /// <summary>
    /// Draws exactly like DataGridViewTextBoxCell, because its Paint override only calls the base.
    /// </summary>
    public class DataGridDateTimeCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }

    /// <summary>
    /// Same plain delegation to the base Paint as DataGridDateTimeCell.
    /// </summary>
    public class DataGridTextCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }

    /// <summary>
    /// After the normal text paint, draws nine outlined 15-pixel squares 3 pixels below the cell
    /// top, then the sample's ActionText to their right, and fills red each square whose flag is
    /// set. Offsets from the cell's left edge are 18, 73, 128, 148, 168, 188, 238, 303 and 368, and
    /// the text starts at 408 in a 250-wide box.
    /// </summary>
    public class DataGridViewSpecialMLSampleCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            if (value != null && value is SpecialMLSample)
            {
                Point cellLocation = cellBounds.Location;
                int rectSize = 15;
                Size squareSize = new Size(rectSize, rectSize);
                int top = cellLocation.Y + 3;
                int left = cellLocation.X + 18;
                Rectangle rectAudioAlarm = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 40;
                Rectangle rectAlarmOutput = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 40;
                Rectangle rectMeasurementError = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 5;
                Rectangle rectSelfTestError = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 5;
                Rectangle rectExternalPowerLost = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 5;
                Rectangle rectConfigurationError = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 35;
                Rectangle rectMemoryLimitReached = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 50;
                Rectangle rectRTCError = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 50;
                Rectangle rectEnableStatus = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 25;
                graphics.DrawRectangle(Pens.Black, rectAudioAlarm);
                graphics.DrawRectangle(Pens.Black, rectAlarmOutput);
                graphics.DrawRectangle(Pens.Black, rectMeasurementError);
                graphics.DrawRectangle(Pens.Black, rectSelfTestError);
                graphics.DrawRectangle(Pens.Black, rectExternalPowerLost);
                graphics.DrawRectangle(Pens.Black, rectConfigurationError);
                graphics.DrawRectangle(Pens.Black, rectMemoryLimitReached);
                graphics.DrawRectangle(Pens.Black, rectRTCError);
                graphics.DrawRectangle(Pens.Black, rectEnableStatus);

                var st = value as SpecialMLSample;
                using (var foreBrush = new SolidBrush(cellStyle.ForeColor))
                    graphics.DrawString(st.ActionText, cellStyle.Font, foreBrush,
                        new RectangleF(left, top, 250, 15));
                if (st.AudioAlarmActive)
                {
                    graphics.FillRectangle(Brushes.Red, rectAudioAlarm);
                }
                if (st.AlarmOutputActive)
                {
                    graphics.FillRectangle(Brushes.Red, rectAlarmOutput);
                }
                // The four error squares in the middle are filled only while SystemError is set,
                // whatever their own flags say.
                if (st.SystemError)
                {
                    if (st.MeasurementError)
                    {
                        graphics.FillRectangle(Brushes.Red, rectMeasurementError);
                    }
                    if (st.SelfTestError)
                    {
                        graphics.FillRectangle(Brushes.Red, rectSelfTestError);
                    }
                    if (st.ExternalPowerLost)
                    {
                        graphics.FillRectangle(Brushes.Red, rectExternalPowerLost);
                    }
                    if (st.ConfigurationError)
                    {
                        graphics.FillRectangle(Brushes.Red, rectConfigurationError);
                    }
                }
                if (st.MemoryLimitReached)
                {
                    graphics.FillRectangle(Brushes.Red, rectMemoryLimitReached);
                }
                if (st.RTCError)
                {
                    graphics.FillRectangle(Brushes.Red, rectRTCError);
                }
                if (st.EnableSignalActive)
                {
                    graphics.FillRectangle(Brushes.Red, rectEnableStatus);
                }
            }
        }
    }

    /// <summary>
    /// Works like the multilogger cell but with eight squares, at offsets 18, 53, 93, 118, 143,
    /// 198, 263 and 328. ActionText starts at 368 in a 100-wide box, and a red exclamation mark is
    /// drawn at 468 when the sample reports a modem error.
    /// </summary>
    public class DataGridViewSpecialULSampleCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Overwritten on every Paint with the value just drawn, so they reflect the last painted
        /// row. OnClick does not use them and reads the clicked row's value itself.
        /// </summary>
        private bool isGsmError;
        SpecialULSample sample;

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            if (value is SpecialULSample)
            {
                Point cellLocation = cellBounds.Location;
                int rectSize = 15;
                Size squareSize = new Size(rectSize, rectSize);
                int top = cellLocation.Y + 3;
                int left = cellLocation.X + 18;
                Rectangle rectAudioAlarm = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 20;
                Rectangle rectLEDSignaling = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 25;
                Rectangle rectMeasurementError = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 10;
                Rectangle rectExternalPowerLost = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 10;
                Rectangle rectConfigurationError = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 40;
                Rectangle rectMemoryLimitReached = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 50;
                Rectangle rectRTCError = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 50;
                Rectangle rectLowBattery = new Rectangle(new Point(left, top), squareSize);
                left += rectSize + 25;
                graphics.DrawRectangle(Pens.Black, rectAudioAlarm);
                graphics.DrawRectangle(Pens.Black, rectLEDSignaling);
                graphics.DrawRectangle(Pens.Black, rectMeasurementError);
                graphics.DrawRectangle(Pens.Black, rectExternalPowerLost);
                graphics.DrawRectangle(Pens.Black, rectConfigurationError);
                graphics.DrawRectangle(Pens.Black, rectMemoryLimitReached);
                graphics.DrawRectangle(Pens.Black, rectRTCError);
                graphics.DrawRectangle(Pens.Black, rectLowBattery);

                sample = value as SpecialULSample;
                isGsmError = sample.IsModemErr;
                using (var foreBrush = new SolidBrush(cellStyle.ForeColor))
                    graphics.DrawString(sample.ActionText, cellStyle.Font, foreBrush,
                        new RectangleF(left, top, 100, 15));
                left += 100;
                if (isGsmError)
                {
                    graphics.DrawString("!", cellStyle.Font, Brushes.Red,
                                        new RectangleF(left, top, 50, 15));
                }
                if (sample.AudioAlarmActive)
                {
                    graphics.FillRectangle(Brushes.Red, rectAudioAlarm);
                }
                if (sample.LEDSignaling)
                {
                    graphics.FillRectangle(Brushes.Red, rectLEDSignaling);
                }
                // As in the multilogger cell, the three error squares are filled only while
                // SystemError is set.
                if (sample.SystemError)
                {
                    if (sample.MeasurementError)
                    {
                        graphics.FillRectangle(Brushes.Red, rectMeasurementError);
                    }
                    if (sample.ExternalPowerLost)
                    {
                        graphics.FillRectangle(Brushes.Red, rectExternalPowerLost);
                    }
                    if (sample.ConfigurationError)
                    {
                        graphics.FillRectangle(Brushes.Red, rectConfigurationError);
                    }
                }
                if (sample.MemoryLimitReached)
                {
                    graphics.FillRectangle(Brushes.Red, rectMemoryLimitReached);
                }
                if (sample.RTCError)
                {
                    graphics.FillRectangle(Brushes.Red, rectRTCError);
                }
                if (sample.LowBattery)
                {
                    graphics.FillRectangle(Brushes.Red, rectLowBattery);
                }
            }
        }

        /// <summary>
        /// Only a click on a sample with a modem error is passed on to ClickedOnMe. In virtual
        /// mode, GetValue obtains the row's value through CellValueNeeded.
        /// </summary>
        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);

            if (GetValue(e.RowIndex) is SpecialULSample clickedSample && clickedSample.IsModemErr)
            {
                clickedSample.ClickedOnMe();
            }
        }
    }
}
