/*
 * Turns a record's prepared data into chart series. For each channel column that is not a special
 * channel, it builds a DateTime/double XY series and fills it row by row with values, NaN gaps and
 * alarm ranges. It then hands the finished series to a channel-by-channel view model and an
 * all-in-one view model. While a series is being filled, the last plotted point, whether the
 * previous sample was in alarm and the previous row's time live in FillData locals, which are
 * passed by ref through the helpers. Binary channels are drawn as stacked levels taken from
 * BinarChannelsCount at the moment each channel is filled.
 */
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using Melvitia.Turtle.ControlLibrary.Graphs;
using Melvitia.Utils.ConvertUtils;
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels
{
  /// <summary>
  /// Owns the two graph view models and the series they share. The constructor runs Load, so the
  /// series are built before any caller can touch the controller.
  /// </summary>
  public class RecordDataGraphController : ViewModelBase, IDisposable
  {
    #region Public

    /// <summary>
    /// Both child view models forward their I/O error messages here. The forwarding lambdas read
    /// this field when they run, so it can be set after construction; while it is null the messages
    /// are dropped.
    /// </summary>
    public DialogOkDelegateParam IOExceptionDelegate;
    public RecordModel RecordData { get; private set; }
    public GraphSettingsModel GraphSettingsData { get; private set; }
    public FilterViewModel FilterViewModel { get; protected set; }

    ChanByChanViewModel chanByChanVM;
    public ChanByChanViewModel ChanByChanVM {
      get { return chanByChanVM; }
      set
      {
        if (chanByChanVM == value){ return; }
        chanByChanVM = value;
        OnPropertyChanged("ChanByChanVM");
      }
    }

    AllInOneViewModel allInOneVM;
    public AllInOneViewModel AllInOneVM
    {
      get { return allInOneVM; }
      set
      {
        if (allInOneVM == value) { return; }
        allInOneVM = value;
        OnPropertyChanged("AllInOneVM");
      }
    }

    /// <summary>
    /// Besides being shown in the UI, this count sets the level of the next binary channel, because
    /// Load raises it only after that channel's series has been filled.
    /// </summary>
    int binarChannelsCount;
    public int BinarChannelsCount
    {
      get { return binarChannelsCount; }
      set
      {
        if (binarChannelsCount == value) { return; }
        binarChannelsCount = value;
        OnPropertyChanged("BinarChannelsCount");
      }
    }

    int totalChannelsCount;
    public int TotalChannelsCount
    {
      get { return totalChannelsCount; }
      set
      {
        if (totalChannelsCount == value) { return; }
        totalChannelsCount = value;
        OnPropertyChanged("TotalChannelsCount");
      }
    }

    #endregion // Public

    #region Private

    Dispatcher mainDispatcher;
    /// <summary>
    /// Holds one item per plotted channel, in column order. Load replaces it with a new collection
    /// on every call.
    /// </summary>
    ObservableCollection<SharedSeriesDataItem> seriesDataContainer;

    #endregion // Private

    public RecordDataGraphController(RecordModel aRecordData, FilterViewModel filterViewModel,
      Dispatcher aMainDispatcher, string recordNote)
    {
      RecordData = aRecordData;
      GraphSettingsData = new GraphSettingsModel(RecordData.VisionData)
      {
        Title = recordNote
      };
      FilterViewModel = filterViewModel;
      mainDispatcher = aMainDispatcher;

      SciChartSurface.SetRuntimeLicenseKey("<LicenseContract>\r\n        " +
      "<Customer>Example Customer Ltd.</Customer>\r\n        <OrderId>YOUR_ORDER_ID</OrderId>\r\n        " +
      "<LicenseCount>1</LicenseCount>\r\n        <IsTrialLicense>false</IsTrialLicense>\r\n        <SupportExpires>03/24/2016 00:00:00</SupportExpires>\r\n        " +
      "<ProductCode>SC-WPF-PRO</ProductCode>\r\n        <KeyCode>YOUR_SCICHART_KEY_CODE</KeyCode>\r\n        </LicenseContract>");

      seriesDataContainer = new ObservableCollection<SharedSeriesDataItem>();

      // The backing fields are set directly, so no change notifications are raised before the
      // child view models exist.
      totalChannelsCount = 0;
      binarChannelsCount = 0;

      // Both children must exist before Load runs, since Load calls their Load methods.
      allInOneVM = new AllInOneViewModel(GraphSettingsData, RecordData, filterViewModel,
        aMainDispatcher);
      allInOneVM.IOExceptionDelegate = (message) =>
      {
        if (IOExceptionDelegate != null)
        {
          IOExceptionDelegate(message);
        }
      };

      chanByChanVM = new ChanByChanViewModel(GraphSettingsData, RecordData, filterViewModel,
        aMainDispatcher);
      chanByChanVM.IOExceptionDelegate = (message) =>
      {
        if (IOExceptionDelegate != null)
        {
          IOExceptionDelegate(message);
        }
      };

      // Load runs here, after both delegates are wired, so I/O errors raised while loading already
      // reach IOExceptionDelegate.
      Load();
    }

    #region GetStrings

    /// <summary>
    /// Only analog channels supply a unit and a decimal count; every other channel returns with
    /// unit "" and quantityDecs null. Load passes only Channel columns, so the cast in the final
    /// return always has an object.
    /// </summary>
    string GetChannelDescription(ColumnDataGrid aChannel, out string unit, out byte? quantityDecs)
    {
      unit = "";
      quantityDecs = null;

      if (aChannel is AnalogChannel) //analog ch.
      {
        AnalogChannel achannel = aChannel as AnalogChannel;
        quantityDecs = achannel.QuantityDecs;
        unit = achannel.QuantityUnit;
        return achannel.ToString();
      }
      else if (aChannel is BinaryChannel) //binar ch.
      {
        return aChannel.ToString();
      }

      //else //other ch.
      return (aChannel as Channel).ToString();
    }

    /// <summary>
    /// Picks StateHTitle for trueState and StateLTitle for any other state. Non-binary channels get
    /// an empty string.
    /// </summary>
    string GetBinarStatesDescription(ColumnDataGrid aChannel, BinarStateType aState)
    {
      if (aChannel is BinaryChannel) //binar ch.
      {
        if (aState == BinarStateType.trueState)
          return (aChannel as BinaryChannel).StateHTitle;
        else
          return (aChannel as BinaryChannel).StateLTitle;
      }

      return "";
    }

    #endregion //GetStrings

    #region Private

    /// <summary>
    /// Appends one sample to item.Data and returns the value plotted, or NaN when nothing numeric
    /// was added. A valid analog value is appended and recorded in lp. An invalid one appends a NaN
    /// gap, and lp also becomes NaN at that time. Binary samples are drawn at 2*BinarChannelsCount
    /// for false and one higher for true: the third binary channel, filled while the count is 2,
    /// plots 4 or 5. Any other sample type appends nothing and leaves lp untouched.
    /// </summary>
    double AddSampleToSeriesData(Sample dataSample, DateTime sampleTime, SharedSeriesDataItem item, ref LastDataPoint lp)
    {
      IDataSeries dataSeries = item.Data;

      double addedSampleValue = double.NaN;

      

      // Load always creates Data as XyDataSeries<DateTime, double>, so this cast holds for the
      // series built there.
      var aDataSeries = dataSeries as XyDataSeries<DateTime, double>;
      if (dataSample is AnalogSample)
      {

        if ((dataSample as AnalogSample).Value.State == FloatStateEnum.OK)
        {
          aDataSeries.Append(sampleTime, (double)(dataSample as AnalogSample).Value.Value);
          addedSampleValue = (dataSample as AnalogSample).Value.Value;
          if (lp == null)
          {
            lp = new LastDataPoint(sampleTime, (double)(dataSample as AnalogSample).Value.Value);
          }
          else
          {
            lp.Update(sampleTime, (dataSample as AnalogSample).Value.Value);
          }
          
        }
        else
        {
          
          // This avoids piling up consecutive NaN gaps. double.Equals treats NaN as equal to NaN,
          // unlike ==, so the check really detects an existing gap. A series with one point or
          // none always gets the NaN.
          if (aDataSeries.Count > 1)
          {
            if (!aDataSeries.LatestYValue.Equals(double.NaN))
            {
              aDataSeries.Append(sampleTime, double.NaN);
            }
          }
          else
          {
            aDataSeries.Append(sampleTime, double.NaN);
          }
          
          
          if (lp == null)
          {
            lp = new LastDataPoint(sampleTime, double.NaN);
          }
          else
          {
            lp.Update(sampleTime, double.NaN);
          }
        }

        // Average samples also feed the min and max band series. A bound is plotted only when both
        // the average and that bound are OK; otherwise it gets NaN.
        if (dataSample is AnalogAverageSample)
        {
          var averageSample = dataSample as AnalogAverageSample;

          var xyDSMin = item.DataMin as XyDataSeries<DateTime, double>;
          var xyDSMax = item.DataMax as XyDataSeries<DateTime, double>;

          if (averageSample.Value.State == FloatStateEnum.OK && averageSample.ValueMin.State == FloatStateEnum.OK) //no overflow
            xyDSMin.Append(sampleTime, (double)averageSample.ValueMin.Value);
          else
            xyDSMin.Append(sampleTime, double.NaN);

          if (averageSample.Value.State == FloatStateEnum.OK && averageSample.ValueMax.State == FloatStateEnum.OK) //no overflow
            xyDSMax.Append(sampleTime, (double)averageSample.ValueMax.Value);
          else
            xyDSMax.Append(sampleTime, double.NaN);
        }
      }
      else if (dataSample is BinarySample)
      {
        int chVal = (dataSample as BinarySample).State ? BinarChannelsCount * 2 + 1 : BinarChannelsCount * 2;

        aDataSeries.Append(sampleTime, chVal);
        addedSampleValue = chVal;

        if (lp == null)
        {
          lp = new LastDataPoint(sampleTime, (double)chVal);
        }
        else
        {
          lp.Update(sampleTime, chVal);
        }
      }

      return addedSampleValue;
    }

    /// <summary>
    /// Appends pending alarm start and end points to the series, starting at the first range not
    /// yet marked IsUsed. A point is appended only when it has both X and Y and its X is not before
    /// the series' current XMax, which keeps X values in order; earlier points are skipped and not
    /// marked WasDrawn. The start point goes in first, so the end point is compared against the
    /// XMax it may have raised.
    /// </summary>
    void AddAlarmPointsToSeriesData(IDataSeries dataSeries, List<AlarmRange> alarmRanges)
    {
      XyDataSeries<DateTime, double> xyDataSeries = dataSeries as XyDataSeries<DateTime, double>;

      var firstUnused = alarmRanges.FirstOrDefault(o => !o.IsUsed);

      // When every range is used, the start index equals Count and the loop does nothing.
      for (int i = firstUnused == null ? alarmRanges.Count : alarmRanges.IndexOf(firstUnused); i < alarmRanges.Count; i++)
      {
        if (!alarmRanges[i].StartPoint.IsUsed)
        {
          if (alarmRanges[i].StartPoint.X.HasValue)
          {
            if (alarmRanges[i].StartPoint.Y.HasValue)
            {
              if (xyDataSeries.XMax.CompareTo(alarmRanges[i].StartPoint.X.Value) <= 0)
              {
                xyDataSeries.Append(alarmRanges[i].StartPoint.X.Value, alarmRanges[i].StartPoint.Y.Value);
                alarmRanges[i].StartPoint.WasDrawn = true;
              }
            }
          }
        }

        if (!alarmRanges[i].EndPoint.IsUsed)
        {
          if (alarmRanges[i].EndPoint.X.HasValue)
          {
            if (alarmRanges[i].EndPoint.Y.HasValue)
            {
              if (xyDataSeries.XMax.CompareTo(alarmRanges[i].EndPoint.X.Value) <= 0)
              {
                xyDataSeries.Append(alarmRanges[i].EndPoint.X.Value, alarmRanges[i].EndPoint.Y.Value);
                alarmRanges[i].EndPoint.WasDrawn = true;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Estimates the series value at an alarm boundary that falls between two samples. Analog
    /// values are interpolated linearly from lp to the current sample: with lp at 10:00:00 = 2.0
    /// and a sample at 10:00:10 = 4.0, a point at 10:00:05 gets k = 0.2 per second and the value
    /// 3.0. A binary sample returns its level whether or not lp exists. An analog sample with no
    /// lp, or with an invalid value, returns NaN.
    /// </summary>
    double ComputeAlarmPointValue(LastDataPoint lp, Sample s, DateTime dt, DateTime pointTime)
    {
      double pointValue = double.NaN;
      if (lp != null)
      {
        if (s is BinarySample)
        {
          pointValue = (s as BinarySample).State ? BinarChannelsCount * 2 + 1 : BinarChannelsCount * 2;
        }
        else if (s is AnalogSample)
        {
          AnalogSample anSample = s as AnalogSample;
          if (anSample.Value.State == FloatStateEnum.OK)
          {
            double k = (anSample.Value.Value - lp.Value) / (dt - lp.Time).TotalSeconds;
            pointValue = lp.Value + (k * (pointTime - lp.Time).TotalSeconds);
          }
          else
          {
            pointValue = double.NaN;
          }
        }
      }
      else
      {
        if (s is BinarySample)
        {
          pointValue = (s as BinarySample).State ? BinarChannelsCount * 2 + 1 : BinarChannelsCount * 2;
        }
        else
        {
          pointValue = double.NaN;
        }
      }
      return pointValue;
    }

    /// <summary>
    /// Fills in missing coordinates of pending alarm points from the previous point and the current
    /// sample, before that sample is appended. Ranges whose start has no X are removed; the index
    /// is not advanced after a removal because the list has shifted. On an interrupt, start Y
    /// becomes NaN, and an open end is closed at the previous row's time with Y NaN. Otherwise an
    /// end gets a Y only when its X is already known, so open ranges stay open.
    /// </summary>
    void PrepareAlarmPointsForAdd(LastDataPoint lp, Sample s, DateTime dt, List<AlarmRange> alarmRanges, DateTime prevSampleDateTime)
    {
      var firstUnused = alarmRanges.FirstOrDefault(o => !o.IsUsed);
      if (firstUnused == null)
      {
        return;
      }
      int index = alarmRanges.IndexOf(firstUnused);

      while (index < alarmRanges.Count)
      {
        if (!alarmRanges[index].StartPoint.IsUsed)
        {

          if (!alarmRanges[index].StartPoint.X.HasValue)
          {
            alarmRanges.RemoveAt(index);
            continue;
          }

          if (!alarmRanges[index].StartPoint.Y.HasValue)
          {
            if (s.Interrupt)
            {
              alarmRanges[index].StartPoint.Y = double.NaN;
            }
            else
            {
              alarmRanges[index].StartPoint.Y = ComputeAlarmPointValue(lp, s, dt, alarmRanges[index].StartPoint.X.Value);
            }
          }
        }
        

        if (!alarmRanges[index].EndPoint.IsUsed)
        {
          if (s.Interrupt)
          {
            if (!alarmRanges[index].EndPoint.X.HasValue)
            {
              alarmRanges[index].EndPoint.X = prevSampleDateTime;
            }
            alarmRanges[index].EndPoint.Y = double.NaN;
          }
          else
          {
            if (alarmRanges[index].EndPoint.X.HasValue)
            {
              alarmRanges[index].EndPoint.Y = ComputeAlarmPointValue(lp, s, dt, alarmRanges[index].EndPoint.X.Value);
            }
          }
        }

        index++;
      }
    }

    /// <summary>
    /// The start point sits exactly on the current sample, so it is already on the series and is
    /// marked drawn. The range has no end until SetEndPoint closes it.
    /// </summary>
    void CreateNewAlarmPoint(List<AlarmRange> alarmRanges, DateTime dt, double val)
    {
      var obj = new AlarmRange(dt);
      obj.StartPoint.Y = val;
      obj.StartPoint.WasDrawn = true;
      obj.StartPoint.LabelShared = true;
      alarmRanges.Add(obj);
    }

    /// <summary>
    /// Closes the most recently added range that has no end time. Nothing happens when every range
    /// is already closed.
    /// </summary>
    void SetEndPoint(List<AlarmRange> alarmRanges, DateTime dt, double val)
    {
      var obj = alarmRanges.LastOrDefault(o => !o.EndPoint.X.HasValue);

      if (obj != null)
      {
        obj.EndPoint.X = dt;
        obj.EndPoint.Y = val;
        obj.EndPoint.WasDrawn = true;
        obj.EndPoint.LabelShared = true;
      }
    }

    /// <summary>
    /// Pending alarm points are prepared and appended before the sample itself.
    /// AddAlarmPointsToSeriesData skips points earlier than XMax, so appending the sample first
    /// would drop them. A sample entering alarm opens a range at its own value; a sample leaving
    /// alarm closes the last open range there.
    /// </summary>
    void ProcessAnalogSample(SampleWithAlarms sample, SharedSeriesDataItem item, DateTime dt, ref LastDataPoint lastDataPoint, ref bool lastValueInAlarm, DateTime prevSampleDateTime)
    {
      IDataSeries dataSeries = item.Data;
      var arList = item.AlarmProvider.AlarmRanges;

      if (arList.FirstOrDefault(o => !o.IsUsed) != null)
      {
        PrepareAlarmPointsForAdd(lastDataPoint, sample, dt, arList, prevSampleDateTime);
        AddAlarmPointsToSeriesData(dataSeries, arList);
      }
      
      double sampleValue = AddSampleToSeriesData(sample, dt, item, ref lastDataPoint);


      if (sample.Alarm1State || sample.Alarm2State)
      {
        if (!lastValueInAlarm)
        {
          CreateNewAlarmPoint(arList, dt, sampleValue);
        }
      }
      else if (lastValueInAlarm)
      {
        SetEndPoint(arList, dt, sampleValue);
      }

      lastValueInAlarm = sample.Alarm1State || sample.Alarm2State;

    }

    /// <summary>
    /// The NaN at dt breaks the line so the interrupt shows as a gap, and the min/max bands get a
    /// matching gap. PrepareAlarmPointsForAdd has already given open pending ranges an end at the
    /// previous row's time. For that reason a sample in alarm here opens a new range even if the
    /// previous sample was also in alarm.
    /// </summary>
    void ProcessAnalogSampleWithInterrupt(SampleWithAlarms sample, SharedSeriesDataItem item,
  List<AlarmRange> alarmRanges, DateTime dt, ref LastDataPoint lastDataPoint, ref bool lastValueInAlarm, DateTime prevSampleDateTime)
    {
      IDataSeries dataSeries = item.Data;

      PrepareAlarmPointsForAdd(lastDataPoint, sample, dt, alarmRanges, prevSampleDateTime);
      AddAlarmPointsToSeriesData(dataSeries, alarmRanges);

      (dataSeries as XyDataSeries<DateTime, double>).Append(dt, double.NaN);

      if (item.IsAvgMinMax)
      {
        (item.DataMin as XyDataSeries<DateTime, double>).Append(dt, double.NaN);
        (item.DataMax as XyDataSeries<DateTime, double>).Append(dt, double.NaN);
      }

      double toAdd = double.NaN;
      if (sample.Alarm1State || sample.Alarm2State)
      {
        toAdd = AddSampleToSeriesData(sample, dt, item, ref lastDataPoint);
        CreateNewAlarmPoint(alarmRanges, dt, toAdd);
        lastValueInAlarm = true;
      }
      else
      {
        toAdd = AddSampleToSeriesData(sample, dt, item, ref lastDataPoint);
        if (lastValueInAlarm)
        {
          SetEndPoint(alarmRanges, dt, toAdd);
        }
        lastValueInAlarm = false;
      }

    }

    /// <summary>
    /// Inserts the same NaN gap as an interrupted plotted sample, then does the alarm-only
    /// bookkeeping and returns its result.
    /// </summary>
    bool ProcessOnlyAlarmSampleWithInterrupt(SampleWithAlarms sample, SharedSeriesDataItem item,
      List<AlarmRange> alarmRanges, DateTime dt, ref bool lastValueInAlarm, ref LastDataPoint lp, DateTime prevSampleDateTime)
    {
      IDataSeries dataSeries = item.Data;

      PrepareAlarmPointsForAdd(lp, sample, dt, alarmRanges, prevSampleDateTime);
      AddAlarmPointsToSeriesData(dataSeries, alarmRanges);

      (dataSeries as XyDataSeries<DateTime, double>).Append(dt, double.NaN);

      if (item.IsAvgMinMax)
      {
        (item.DataMin as XyDataSeries<DateTime, double>).Append(dt, double.NaN);
        (item.DataMax as XyDataSeries<DateTime, double>).Append(dt, double.NaN);
      }

      return ProcessOnlyAlarmSample(sample, alarmRanges, dt, ref lastValueInAlarm);
    }

    /// <summary>
    /// Tracks alarm ranges for samples that have no plotted value, so only X times are set. The
    /// current state is read from the last range, not from lastValueInAlarm. The method returns
    /// false when nothing changes: the sample is in alarm and the last range is still open, or it
    /// is out of alarm and the last range is closed. An out-of-alarm sample with an empty list
    /// returns true without changing anything.
    /// </summary>
    bool ProcessOnlyAlarmSample(SampleWithAlarms sample, List<AlarmRange> alarmRanges, DateTime dt, ref bool lastValueInAlarm)
    {

      int lastIndex = alarmRanges.Count - 1;

      if (sample.Alarm1State || sample.Alarm2State)
      {
        if (alarmRanges.Count > 0)
        {
          if (!alarmRanges[lastIndex].EndPoint.X.HasValue)
          {
            return false;
          }
        }
        alarmRanges.Add(new AlarmRange(dt));
        lastValueInAlarm = true;
      }
      else
      {
        if (alarmRanges.Count > 0)
        {
          if (alarmRanges[lastIndex].EndPoint.X.HasValue)
          {
            return false;
          }
          alarmRanges[lastIndex].EndPoint.X = dt;
          lastValueInAlarm = false;
        }
      }
      
      return true;

    }

    /// <summary>
    /// Walks the rows of the prepared data for column colIdx. data[0] holds the row time, and only
    /// rows later than the series' current XMax are processed, so repeated or older times are
    /// skipped. prevSampleDateTime is taken from the previous row even when that row was skipped.
    /// Short rows, non-sample cells and samples without alarm data are ignored.
    /// </summary>
    void FillData(SharedSeriesDataItem item, Record.RecordDataTypes.DataGridModels.CommonModel commonModel, int colIdx)
    {
      LastDataPoint lastDataPoint = null;

      bool lastValueInAlarm = false;

      DateTime prevSampleDateTime;
      DateTime lastDateTime = DateTime.MinValue;

      //prepare datafor display
      foreach (object[] data in commonModel.Data)
      {
        prevSampleDateTime = lastDateTime;

        //vezme cas k vzorku
        lastDateTime = (data[0] as DateTimeCell).DateTime;

        //kontrola jestli jsou dostupna data se novym casem
        if (item.Data.XMax.CompareTo(lastDateTime) == -1)
        {
          //proper sample comes
          if (data.Count() > colIdx)
          {
            Sample s = data[colIdx] as Sample;
            if (s != null)
            {

              //kontrola na alarmy
              SampleWithAlarms sampleBase = null;

              if (s is SampleWithAlarms)
              {
                sampleBase = s as SampleWithAlarms;
              }

              if (sampleBase != null)
              {
                if (sampleBase is AnalogSample || sampleBase is BinarySample)
                {
                  if (sampleBase.Interrupt)
                  {
                    // Clearing the last point on an interrupt stops interpolation from reaching
                    // across the gap.
                    lastDataPoint = null;
                    ProcessAnalogSampleWithInterrupt(sampleBase, item, item.AlarmProvider.AlarmRanges, lastDateTime,
                      ref lastDataPoint, ref lastValueInAlarm, prevSampleDateTime);
                  }
                  else
                  {
                    ProcessAnalogSample(sampleBase, item, lastDateTime,
                      ref lastDataPoint, ref lastValueInAlarm, prevSampleDateTime);
                  }
                }
                else
                {
                  if (sampleBase.Interrupt)
                  {
                    lastDataPoint = null;
                    if (ProcessOnlyAlarmSampleWithInterrupt(sampleBase, item, item.AlarmProvider.AlarmRanges,
                      lastDateTime, ref lastValueInAlarm, ref lastDataPoint, prevSampleDateTime))
                      continue;
                  }
                  else
                  {
                    ProcessOnlyAlarmSample(sampleBase, item.AlarmProvider.AlarmRanges, lastDateTime,
                      ref lastValueInAlarm);
                  }
                }
              }
              
            }
          }
        }
      }

    }

    #endregion //Private

    #region Load

    /// <summary>
    /// Rebuilds every series from RecordData and resets both counts, each raising a change
    /// notification. The count is raised only after FillData, so binary channels stack in column
    /// order: the first uses levels 0/1, the second 2/3.
    /// </summary>
    public void Load()
    {
      seriesDataContainer = new ObservableCollection<SharedSeriesDataItem>();
      BinarChannelsCount = 0;
      TotalChannelsCount = 0;

      //zjistit kolik je kanalu celkem a kolik jsou binarky
      var header = RecordData.PreparedRecordData.Header;
      for (int i = 0; i < header.CountColumns; i++)
      {
        if (header.Device.Columns[i] is Channel && !(header.Device.Columns[i] is SpecialChannel))
        {

          SharedSeriesDataItem item = new SharedSeriesDataItem();

          item.Data = new XyDataSeries<DateTime, double>();

          string unit;
          byte? quantityDecs;
          item.Data.SeriesName = GetChannelDescription(header.Device.Columns[i], out unit, out quantityDecs);
          item.Unit = unit;
          item.QuantityDecs = quantityDecs;
          item.IsBinar = header.Device.Columns[i] is BinaryChannel;
          item.BinarStateTrueDescription = GetBinarStatesDescription(header.Device.Columns[i], BinarStateType.trueState);
          item.BinarStateFalseDescription = GetBinarStatesDescription(header.Device.Columns[i], BinarStateType.falseState);

          item.AlarmProvider = new AlarmPaletteProvider(false);

          // Each item is fully filled before it is added to the container.
          FillData(item, RecordData.PreparedRecordData, i);

          if (item.IsBinar)
          {
            BinarChannelsCount++;
          }
          TotalChannelsCount++;

          seriesDataContainer.Add(item);
        }
      }

      chanByChanVM.Load(seriesDataContainer);
      allInOneVM.Load(BinarChannelsCount, TotalChannelsCount, seriesDataContainer);

      // Gives 80 units of height per binary channel, with a floor of 140 when there is at least
      // one: one channel gives 140, two give 160, none gives 0.
      double binarGraphHeight = 80 * BinarChannelsCount;
      if (BinarChannelsCount > 0 && binarGraphHeight < (140)) binarGraphHeight = 140;
      allInOneVM.BinarViewModel.BinarGraphHeight = binarGraphHeight;
    }

    #endregion //Load

    #region IDisposable

    /// <summary>
    /// Only the all-in-one view model is disposed; the channel-by-channel one is just released. The
    /// fields are cleared directly, so no change notifications are raised.
    /// </summary>
    public void Dispose()
    {
      RecordData = null;
      if (allInOneVM != null)
      {
        allInOneVM.Dispose();
        allInOneVM = null;
      }
      chanByChanVM = null;
    }

    #endregion //IDisposable
  }




}
