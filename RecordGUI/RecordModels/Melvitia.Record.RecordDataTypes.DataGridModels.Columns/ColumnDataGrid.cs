namespace Melvitia.Record.RecordDataTypes.DataGridModels.Columns
{
    /// <summary>
    /// Column of the record's table.
    /// </summary>
    public abstract class ColumnDataGrid
    {
        /// <summary>
        /// Unique key of the column ("Column{n}").
        /// </summary>
        public string PropertyNameColumn { get; set; }
    }

    /// <summary>
    /// Column of the sample times; always the first column.
    /// </summary>
    public class DateTimeColumn : ColumnDataGrid
    {
        public override string ToString()
        {
            // The time column has no codec channel, so its header text is fixed.
            return "Date and time";
        }
    }
}
