using System.Linq;

namespace Melvitia.Reports.ReportTotal
{
    /// <summary>
    /// Copyright of the program, printed as the footer of the reports.
    /// </summary>
    public class ParamsCopyright
    {
        public string ProductName { get; }
        public string ProductVersion { get; }
        public string Copyright { get; }

        public ParamsCopyright(string productName, string productVersion, string copyright)
        {
            ProductName = productName;
            ProductVersion = productVersion;
            Copyright = copyright;
        }

        public override string ToString()
        {
            return string.Join(" ", new[] { ProductName, ProductVersion, Copyright }.Where(s => !string.IsNullOrEmpty(s)));
        }
    }
}
