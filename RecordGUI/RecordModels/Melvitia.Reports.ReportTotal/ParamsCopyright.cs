namespace Melvitia.Reports.ReportTotal
{
    /// <summary>
    /// Copyright of the program, printed as the footer of the reports.
    /// </summary>
    public class ParamsCopyright
    {
        private readonly string text;

        /// <summary>
        /// Stores the text as given; ToString returns it unchanged as the footer.
        /// </summary>
        public ParamsCopyright(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
