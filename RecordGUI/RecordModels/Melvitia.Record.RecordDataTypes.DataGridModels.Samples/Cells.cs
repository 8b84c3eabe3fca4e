using System;
using System.Globalization;
using Melvitia.Utils.ConvertUtils;

namespace Melvitia.Record.RecordDataTypes.DataGridModels.Samples
{
    /// <summary>
    /// Cell of the record's table.
    /// </summary>
    public abstract class Cell
    {
        /// <summary>
        /// The recording was interrupted just before this cell.
        /// </summary>
        public bool Interrupt { get; internal set; }
    }

    /// <summary>
    /// Time of a row; always the first cell.
    /// </summary>
    public class DateTimeCell : Cell
    {
        public DateTime DateTime { get; }

        public DateTimeCell(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public override string ToString()
        {
            // Day, month and year separated by dots, then the time on a 24-hour clock; fractions
            // of a second are dropped.
            return DateTime.ToString("dd.MM.yyyy HH:mm:ss");
        }
    }

    /// <summary>
    /// Cell of a channel at the row's time.
    /// </summary>
    public abstract class Sample : Cell
    {
    }

    /// <summary>
    /// Cell of a measured channel with its alarm states.
    /// </summary>
    public abstract class SampleWithAlarms : Sample
    {
        /// <summary>
        /// Alarm limits are configured for the channel.
        /// </summary>
        public bool ExistAlarms { get; internal set; }
        public bool Alarm1State { get; internal set; }
        public bool Alarm2State { get; internal set; }
    }

    public class AnalogSample : SampleWithAlarms
    {
        public FloatWithState Value { get; }
        public byte QuantityDecs { get; }

        public AnalogSample(FloatWithState value, byte quantityDecs)
        {
            Value = value;
            QuantityDecs = quantityDecs;
        }

        public override string ToString()
        {
            return ValueToString(Value);
        }

        /// <summary>
        /// The value with its decimals, or the code of its state.
        /// </summary>
        protected string ValueToString(FloatWithState value)
        {
            // An OK value is rounded to QuantityDecs decimals in the current culture, e.g. 21.456
            // with 1 decimal gives "21.5". Any other state truncates Value to an int and shows it
            // as a code, e.g. "Error 3".
            return value.State == FloatStateEnum.OK
                ? value.Value.ToString("F" + QuantityDecs, CultureInfo.CurrentCulture)
                : "Error " + (int)value.Value;
        }
    }

    public class AnalogAverageSample : AnalogSample
    {
        public FloatWithState ValueMin { get; }
        public FloatWithState ValueMax { get; }

        public AnalogAverageSample(FloatWithState value, FloatWithState valueMin, FloatWithState valueMax, byte quantityDecs)
            : base(value, quantityDecs)
        {
            ValueMin = valueMin;
            ValueMax = valueMax;
        }

        public override string ToString()
        {
            // Each part is formatted on its own, e.g. "21.5 (20.1 .. 22.8)". An error in only the
            // minimum shows "Error n" just in that place.
            return $"{ValueToString(Value)} ({ValueToString(ValueMin)} .. {ValueToString(ValueMax)})";
        }
    }

    public class BinarySample : SampleWithAlarms
    {
        private readonly string stateTitle;

        public bool State { get; }

        public BinarySample(bool state, string stateTitle)
        {
            State = state;
            // Used as the display text as given; a null title gives a null text.
            this.stateTitle = stateTitle;
        }

        public override string ToString()
        {
            // The title was chosen from the column when the cell was built. State keeps the raw
            // value.
            return stateTitle;
        }
    }

    /// <summary>
    /// Text of an interruption of the recording.
    /// </summary>
    public class InterruptSample : Sample
    {
        private readonly string description;

        public InterruptSample(string description)
        {
            this.description = description;
        }

        public override string ToString()
        {
            return description;
        }
    }
}
