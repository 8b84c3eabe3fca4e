namespace Melvitia.Record.RecordDataTypes.DataGridModels
{
    /// <summary>
    /// Header of the record's table: the device and its columns.
    /// </summary>
    public class Header
    {
        public Device Device { get; set; }

        /// <summary>
        /// Device must be set before this is read. The count includes the time column.
        /// </summary>
        public int CountColumns => Device.Columns.Count;
    }
}
