namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// What the chart print preview is for: printing or a PDF export.
    /// </summary>
    public enum PrintPreviewMode
    {
        print,
        /// <summary>
        /// Enum.ToString returns these lowercase names exactly as written.
        /// </summary>
        export
    }
}
