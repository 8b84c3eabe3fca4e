namespace Melvitia.Reports.Settings
{
    /// <summary>How the per-sample alarm marks of the table report are written.</summary>
    public enum PresentationAlarms
    {
        /// <summary>Two small squares after the value, filled red when the alarm is on (as in the grid).</summary>
        Graphic,
        /// <summary>Two 0/1 flags after the value.</summary>
        BinaryFlags
    }

    /// <summary>How the states of binary channels are written.</summary>
    public enum PresentationStates
    {
        /// <summary>1 for the high state, 0 for the low state.</summary>
        Numeric,
        /// <summary>The channel's state titles.</summary>
        Text
    }

    /// <summary>Alarm marks of the table report.</summary>
    public class ConfigAlarms
    {
        /// <summary>Write the alarm marks of each sample whose channel has alarms.</summary>
        public bool Enabled { get; set; } = true;

        /// <summary>Name the alarm marks (A1 A2) in the caption of each channel that has alarms.</summary>
        public bool EnabledHeaderTitles { get; set; }

        /// <summary>
        /// Read only when Enabled is true.
        /// </summary>
        public PresentationAlarms Presentation { get; set; } = PresentationAlarms.Graphic;
    }

    /// <summary>Binary states of the table report.</summary>
    public class ConfigStates
    {
        /// <summary>
        /// With Text, binary cells take their text from the sample itself.
        /// </summary>
        public PresentationStates Presentation { get; set; } = PresentationStates.Numeric;
    }

    /// <summary>The check result printed under each channel of the full report.</summary>
    public class ConfigChannelChecked
    {
        /// <summary>0 none, 1 boxes to tick by hand, 2 evaluated from alarms and errors, 3 the channel's preset result.</summary>
        public uint OptionsCode { get; set; }
    }

    /// <summary>The printer that ReportImages.Print prints to.</summary>
    public class SetupPrint
    {
        /// <summary>Printer name; null prints to the default printer.</summary>
        public string Printer { get; set; }

        /// <summary>
        /// Cast to short when printing.
        /// </summary>
        public int Copies { get; set; } = 1;
    }

    /// <summary>Paper of ReportImages, in millimetres.</summary>
    public class SetupPages
    {
        /// <summary>
        /// Defaults are A4 portrait. The same paper is used for printing and for export.
        /// </summary>
        public float PaperWidth { get; set; } = 210;

        public float PaperHeight { get; set; } = 297;

        public bool Landscape { get; set; }
    }
}
