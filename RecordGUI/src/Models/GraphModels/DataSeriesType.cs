namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Kind of a chart data series. Named by an alias in TemplatesManagerVM; no code uses its values yet.
    /// </summary>
    public enum DataSeriesType
    {
    }
}
