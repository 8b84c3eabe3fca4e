using System;
using System.Collections.Generic;

namespace Melvitia.Record.RecordDataTypes.DataGridModels
{
    /// <summary>
    /// The record's table: header and rows (object[] of cells, the time cell first) in a time range.
    /// </summary>
    public class CommonModel
    {
        public Header Header { get; }
        public List<object[]> Data { get; }
        public DateTime MinDateTime { get; }
        public DateTime MaxDateTime { get; }
        public bool HasGSMErrors { get; }

        /// <summary>
        /// Taken from the header, not from the rows; it includes the time column.
        /// </summary>
        public int CountColumns => Header.CountColumns;
        public int CountRows => Data.Count;

        public CommonModel(Header header, List<object[]> data, DateTime minDateTime, DateTime maxDateTime, bool hasGSMErrors)
        {
            Header = header;
            // The list is kept as passed in, so later changes to it show in the model.
            Data = data;
            MinDateTime = minDateTime;
            MaxDateTime = maxDateTime;
            HasGSMErrors = hasGSMErrors;
        }
    }
}
