using System;
using System.Collections.Generic;
using Abt.Controls.SciChart.Visuals.Axes;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    /// <summary>
    /// Y-axis labels of binary channels: the k-th channel added is drawn at 2k (false state)
    /// and 2k+1 (true state), and those values are labelled with its state descriptions.
    /// </summary>
    public class BinarLabelProvider : NumericLabelProvider
    {
        private readonly List<string> trueStates = new List<string>();
        private readonly List<string> falseStates = new List<string>();

        /// <summary>
        /// Call in the order the channels are drawn: the k-th call labels the values 2k and 2k+1.
        /// </summary>
        public void AddBinarStates(string trueStateDescription, string falseStateDescription)
        {
            trueStates.Add(trueStateDescription);
            falseStates.Add(falseStateDescription);
        }

        public override string FormatLabel(IComparable dataValue)
        {
            double value = Convert.ToDouble(dataValue);
            // Negative, too large or fractional values get no label. With 2 channels: 3 gives
            // trueStates[1], 4 and 0.5 give "".
            if (value < 0 || value >= 2 * trueStates.Count || value != Math.Floor(value))
            {
                return "";
            }
            int n = (int)value;
            return n % 2 == 0 ? falseStates[n / 2] : trueStates[n / 2];
        }
    }
}
