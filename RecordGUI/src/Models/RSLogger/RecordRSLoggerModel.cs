/*
 * Adapts RS logger records to the shared record model. The full-licence flag comes from the RS
 * logger part of the vision data, samples are used exactly as loaded, and both the prepared header
 * and the grid rows are built by the RS logger calculator.
 */
using Melvitia.Record.RecordDataTypes.Calculate;
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.RecordCodecs;
using Melvitia.VisionDataModel;
using System.Collections.Generic;

namespace Melvitia.Record.RecordGUI.Models.RSLogger
{
    public class RecordRSLoggerModel : RecordModel
    {
        public override bool IsFullVersion { get { return VisionData.RSLoggerData == null ? false : VisionData.RSLoggerData.IsFullLicence; } }

        public RecordRSLoggerModel(RecordData aRecordData, string aSourceFileName, VisionDataModel.VisionDataModel aVisionData)
            : base(aRecordData, aSourceFileName, aVisionData)
        {
        }

        protected override void CompleteDataSample(RecordData aRecordData)
        {

        }

        protected override void CalculatedRecordData()
        {
            Header preparedRecordHeader = CalculateRSLoggerSeriesDeviceData.GetRecordHeader(RecordData);

            // Spans the whole record's time range, and the last argument always reports no GSM
            // errors for this device family.
            PreparedRecordData = new CommonModel(preparedRecordHeader, CreateDataGridSource(preparedRecordHeader, null), RecordData.MinDateTime, RecordData.MaxDateTime, false);
        }

        protected override List<object[]> CreateDataGridSource(Header header, FilterModel filterData)
        {
            return CalculateRSLoggerSeriesDeviceData.CreateDataGridSource(header, filterData, RecordData);
        }
    }
}
