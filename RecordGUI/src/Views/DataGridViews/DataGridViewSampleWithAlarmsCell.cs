/*
 * Paints a WinForms text cell as usual and then, when the cell value is a SampleWithAlarms whose
 * ExistAlarms is true, draws two outlined 7x7 squares near the cell's top-right corner. Each
 * square is filled red when its own alarm state is true.
 */
using System.Drawing;
using System.Windows.Forms;


namespace Melvitia.Record.RecordGUI.Views.DataGridViews
{
    public class DataGridViewSampleWithAlarmsCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
                                      object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
                                      DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The base paint runs first, so the squares are drawn over the standard background and
            // text rather than being covered by them.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            if (value != null)
            {
                if (value is RecordDataTypes.DataGridModels.Samples.SampleWithAlarms)
                {
                    RecordDataTypes.DataGridModels.Samples.SampleWithAlarms sampleWithAlarm = value as RecordDataTypes.DataGridModels.Samples.SampleWithAlarms;

                    if (sampleWithAlarm.ExistAlarms)
                    {
                        Point start = cellBounds.Location;
                        // The offsets are taken from the right edge. For example, a cell at
                        // (100,40) that is 80 wide gives p1 = (160,45) and p2 = (170,45), which
                        // leaves a 3-pixel gap between the two 7-pixel squares.
                        Point p1 = new Point(start.X + (cellBounds.Width - 20), start.Y + 5);
                        Point p2 = new Point(start.X + (cellBounds.Width - 10), start.Y + 5);


                        Rectangle square1 = new Rectangle(p1, new Size(7, 7));
                        Rectangle square2 = new Rectangle(p2, new Size(7, 7));

                        graphics.DrawRectangle(Pens.Black, square1);
                        graphics.DrawRectangle(Pens.Black, square2);

                        if (sampleWithAlarm.Alarm1State)
                            graphics.FillRectangle(Brushes.Red, square1);

                        if (sampleWithAlarm.Alarm2State)
                            graphics.FillRectangle(Brushes.Red, square2);

                    }
                }
            }

        }
    }
}
