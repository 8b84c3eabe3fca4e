using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.RecordCodecs;
using Melvitia.VisionDataModel;
using System.Collections.Generic;

namespace Melvitia.Record.RecordGUI.Models.MSUnit
{
    /// <summary>
    /// Model dla nagrania typu MSUnit
    /// </summary>
    public class RecordMSUnitModel : RecordModel
    {
        /// <summary>
        /// Zawsze false
        /// </summary>
        public override bool IsFullVersion => false;

        /// <summary>
        /// Konstructor
        /// </summary>
        /// <param name="aRecordData"></param>
        /// <param name="aSourceFileName"></param>
        /// <param name="aVisionData"></param>
        public RecordMSUnitModel(RecordData aRecordData, string aSourceFileName, VisionDataModel.VisionDataModel aVisionData) : base(aRecordData, aSourceFileName, aVisionData)
        {
        }

        /// <summary>
        /// Nieużywane dla tego typu nagrania
        /// </summary>
        /// <param name="aRecordData"></param>
        protected override void CompleteDataSample(RecordData aRecordData)
        {
        }

        /// <summary>
        /// Nieużywane dla tego typu nagrania
        /// </summary>
        protected override void CalculatedRecordData()
        {
        }

        /// <summary>
        /// Nieużywane dla tego typu nagrania
        /// </summary>
        /// <param name="header"></param>
        /// <param name="filterData"></param>
        /// <returns></returns>
        protected override List<object[]> CreateDataGridSource(Header header, FilterModel filterData)
        {
            // Returns a new empty list rather than null, so callers can enumerate the result
            // without a null check. IsFullVersion is always false here, and the other two
            // overrides do nothing for this recording type.
            return new List<object[]>();
        }
    }
}
