/*
 * Builds a grid model for one merged device from record data. CalculatedRecordData creates a
 * header whose first column holds date and time, followed by one column for each channel that
 * converts, and then calls CreateDataGridSource to fill the rows. PrepareData joins devices,
 * channels and samples, optionally within a date range, and CreateDataGridSource turns those
 * samples into rows: one per distinct timestamp, in ascending time order. The header device copies
 * the last record device, but its merge list holds every device id, so samples from all devices
 * are included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.Types;
using Melvitia.RecordCodecs;
using Melvitia.VisionDataModel;
using Melvitia.Record.RecordDataTypes;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Channel = Melvitia.RecordCodecs.Channel;
using Device = Melvitia.Record.RecordDataTypes.DataGridModels.Device;
using GridChannel = Melvitia.Record.RecordDataTypes.DataGridModels.Columns.Channel;
namespace Melvitia.Record.RecordGUI.Models.Commeter
{
    public class RecordCommeterModel : RecordModel
    {
        public override Boolean IsFullVersion
        {
            get
            {
                // With no commeter data the model reports the limited version.
                if (VisionData.CommeterData == null) return false;
                return VisionData.CommeterData.IsFullLicence;
            }
        }

        public RecordCommeterModel(RecordData aRecordData, String aSourceFileName, VisionDataModel.VisionDataModel aVisionData) :
            base(aRecordData, aSourceFileName, aVisionData) { }

        protected override void CompleteDataSample(RecordData aRecordData)
        {
        }

        protected override void CalculatedRecordData()
        {
            Header commeterHeader = new Header();
            commeterHeader.Device = new Device(RecordData.Devices.LastOrDefault());
            commeterHeader.Device.ModelName = VisionData.DeviceTypesNames.GetName(commeterHeader.Device.Kind);
            // PrepareData keeps samples only from devices listed here.
            commeterHeader.Device.MergeDevices = RecordData.Devices.Select(s=>s.Id).ToList<int>();
            commeterHeader.Device.Columns.Add(new DateTimeColumn());
            // The counter rises for every channel, including ones that fail to convert, so column
            // names can skip numbers: if the second channel converts to null, the names are
            // Column1 and Column3.
            UInt32 helpCounter = 0;           
            foreach (Channel chanel in RecordData.Channels)
            {
                helpCounter++;
                GridChannel gridChannel = ConvertData.ConvertRecordChannelToGridChannel(chanel);
                if (gridChannel != null)
                {
                    gridChannel.AddDateTimeRange(new DateTimeRange(RecordData.MinDateTime, RecordData.MaxDateTime));
                    gridChannel.PropertyNameColumn = String.Concat("Column", helpCounter.ToString());
                    // CreateDataGridSource finds a sample's column through this source channel id.
                    gridChannel.MergeChannels.Add(chanel.Id);
                    commeterHeader.Device.Columns.Add(gridChannel);
                }
            }

            // A null filter makes PrepareData return every sample.
            PreparedRecordData = new CommonModel(commeterHeader, CreateDataGridSource(commeterHeader, null),
                RecordData.MinDateTime, RecordData.MaxDateTime, false);
        }

        protected override List<Object[]> CreateDataGridSource(Header header, FilterModel filterData)
        {
            // Samples are keyed by timestamp, so samples that share a time share a row. A later
            // sample for the same channel and time overwrites the earlier cell.
            SortedDictionary<DateTime, Object[]> rows = new SortedDictionary<DateTime, Object[]>();
            // The items are anonymous objects, so they are read through dynamic. The isFirstRow
            // result is discarded.
            foreach (dynamic item in PrepareData(header, filterData, out _))
            {
                RecordSample sample = item.HelpSample;
                Int32 channelId = item.ChannelID;
                // Columns include the date column at position 0, so this index is also the cell's
                // slot in the row array. A sample whose channel has no column (index -1) or whose
                // conversion returns null is skipped.
                Int32 index = header.Device.Columns.FindIndex(c => c is GridChannel && (c as GridChannel).MergeChannels.Contains(channelId));
                Sample cell = index < 0 ? null : ConvertData.ConvertRecordSampleToGridSample(sample, header.Device.Columns[index] as GridChannel);
                if (cell == null) continue;
                if (!rows.ContainsKey(sample.DateTime))
                    rows.Add(sample.DateTime, new Object[header.Device.Columns.Count]);
                rows[sample.DateTime][0] = new DateTimeCell(sample.DateTime);
                rows[sample.DateTime][index] = cell;
            }
            return rows.Values.ToList();
        }

        /// <summary>
        /// Joins the merged devices to their channels by DeviceId and those channels to samples by
        /// ChannelId, and projects each match to a pair of channel id and sample. An active date
        /// filter keeps only samples from From to To, with both ends inclusive. ToList runs the
        /// query once.
        /// </summary>
        private IEnumerable<Object> PrepareData(Header header, FilterModel filterData, out Boolean isFirstRow)
        {
            isFirstRow = true;
            IEnumerable<Object> result;
            if (filterData == null || !filterData.DateTimeFilter.IsActive)
            {              
                result = RecordData.Devices.Where(w => header.Device.MergeDevices.Contains(w.Id)).
                    Join(RecordData.Channels, z => z.Id, k => k.DeviceId,
                        (z, k) => new { HelpDevice = z, HelpChannel = k }).
                    Join(RecordData.Samples, c => c.HelpChannel.Id, d => d.ChannelId,
                        (c, d) => new { HelpDeviceChannel = c, HelpSample = d }).
                        Select(c => new { ChannelID = c.HelpDeviceChannel.HelpChannel.Id, HelpSample = c.HelpSample }).ToList();
            }
            else
            {                             
                DateTime fromDateTime = filterData.DateTimeFilter.From;
                DateTime toDateTime = filterData.DateTimeFilter.To;
                result = RecordData.Devices.Where(w => header.Device.MergeDevices.Contains(w.Id)).
                    Join(RecordData.Channels, z => z.Id, k => k.DeviceId,
                        (z, k) => new { HelpDevice = z, HelpChannel = k }).
                    Join(RecordData.Samples, c => c.HelpChannel.Id, d => d.ChannelId,
                        (c, d) => new { HelpDeviceChannel = c, HelpSample = d }).
                        Where(c=> ((fromDateTime <= c.HelpSample.DateTime) && (c.HelpSample.DateTime <= toDateTime))).
                        Select(c => new { ChannelID = c.HelpDeviceChannel.HelpChannel.Id, HelpSample = c.HelpSample }).ToList();
                // True when the filter start is not after the record's earliest time. For example,
                // a From of 10:00 and a MinDateTime of 09:00 give false.
                isFirstRow = RecordData.MinDateTime >= fromDateTime;
            }
            return result;
        }
    }
}
