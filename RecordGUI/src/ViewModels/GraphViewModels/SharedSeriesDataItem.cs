/*
 * Bundles one chart series with its alarm palette, unit, decimal count and binary-state labels for
 * data binding. Data, AlarmProvider, IsBinar and the two descriptions raise PropertyChanged only
 * when the assigned value differs. Unit, QuantityDecs, DataMin and DataMax notify nothing. DataMin
 * and DataMax start as empty DateTime/double series, and IsAvgMinMax turns true once either holds
 * a point.
 */
using System;
using Abt.Controls.SciChart.Model.DataSeries;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.ControlLibrary.Graphs;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels
{
    public class SharedSeriesDataItem : ViewModelBase
    {
        public string Unit { get; set; }
        public byte? QuantityDecs { get; set; }
        private IDataSeries data;
        public IDataSeries Data
        {
            get { return data; }
            set
            {
                // The interface comparison is by reference, so assigning the same series instance
                // again raises no notification.
                if (data == value) return;
                this.data = value;
                this.OnPropertyChanged("Data");
            }
        }
        private AlarmPaletteProvider alarmProvider;
        public AlarmPaletteProvider AlarmProvider
        {
            get { return alarmProvider; }
            set
            {
                if (this.alarmProvider == value) return;
                this.alarmProvider = value;
                this.OnPropertyChanged("AlarmProvider");
            }
        }
        private bool isBinar;
        public bool IsBinar
        {
            get { return isBinar; }
            set
            {
                if (isBinar == value) return;
                isBinar = value;
                this.OnPropertyChanged("IsBinar");
            }
        }
        /// <summary>
        /// Each instance gets its own empty series; as public fields, reassigning them raises no
        /// PropertyChanged.
        /// </summary>
        public IDataSeries DataMin = new XyDataSeries<DateTime, double>();

        public IDataSeries DataMax = new XyDataSeries<DateTime, double>();
        /// <summary>
        /// Evaluated on every read with no change notification; adding one point to DataMax makes
        /// it true.
        /// </summary>
        public bool IsAvgMinMax => DataMin.Count > 0 || DataMax.Count > 0;
        public SharedSeriesDataItem()
        {
            data = null;
            alarmProvider = null;
            binarStateTrueDescription = "";
            binarStateFalseDescription = "";
            isBinar = false;
        }

        /// <summary>
        /// Writes the backing fields directly, so construction raises no PropertyChanged; Unit and
        /// QuantityDecs stay null.
        /// </summary>
        public SharedSeriesDataItem(IDataSeries aData, AlarmPaletteProvider aAlarmProvider, bool aIsBinar)
        {
            data = aData;
            alarmProvider = aAlarmProvider;
            binarStateTrueDescription = "";
            binarStateFalseDescription = "";
            isBinar = aIsBinar;
        }

        public string BinarStateTrueDescription
        {
            get { return binarStateTrueDescription; }
            set
            {
                // String equality compares text, so assigning identical text raises nothing.
                if (binarStateTrueDescription == value) return;
                binarStateTrueDescription = value;
                OnPropertyChanged("BinarStateTrueDescription");
            }
        }

        public string BinarStateFalseDescription
        {
            get { return binarStateFalseDescription; }
            set
            {
                if (binarStateFalseDescription == value) return;
                binarStateFalseDescription = value;
                OnPropertyChanged("BinarStateFalseDescription");
            }
        }

        private string binarStateTrueDescription = "";
        private string binarStateFalseDescription = "";
    }
}
