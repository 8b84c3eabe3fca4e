namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    /// <summary>
    /// Which charts a record shows. CHART1, CHART2 and ALL are the print view's names
    /// for the analog chart, the binary chart and both.
    /// </summary>
    public enum VisualChartMode
    {
        Analog,
        Binary,
        AnalogBinary,
        Spectrum,
        /// <summary>
        /// The aliases share values, so CHART1 == Analog; a switch may list only one name of each
        /// pair.
        /// </summary>
        CHART1 = Analog,
        CHART2 = Binary,
        ALL = AnalogBinary
    }
}
