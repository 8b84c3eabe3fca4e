using System.Drawing;

namespace Melvitia.Reports.ReportTotal
{
    /// <summary>General options of the full report.</summary>
    public class ParamsGeneral
    {
        public ParamsGeneral(bool showAlarmStatistics)
        {
            ShowAlarmStatistics = showAlarmStatistics;
        }

        /// <summary>
        /// The alarm table is added only for a channel that has samples with alarms.
        /// </summary>
        internal bool ShowAlarmStatistics { get; }
    }

    /// <summary>The company block of the full report; the logo is left out when its file is missing.</summary>
    public class ParamsCompany
    {
        public ParamsCompany(string logoPath, string webAddress, string address)
        {
            LogoPath = logoPath;
            WebAddress = webAddress;
            Address = address;
        }

        /// <summary>
        /// Checked with File.Exists before the image is loaded.
        /// </summary>
        internal string LogoPath { get; }
        /// <summary>
        /// WebAddress and then Address are each added as a text line under the logo.
        /// </summary>
        internal string WebAddress { get; }
        internal string Address { get; }
    }

    /// <summary>Mean kinetic temperature settings: unit and activation energy in kJ/mol.</summary>
    public class ParamsStatistics
    {
        public ParamsStatistics(bool mktInFahrenheit, double mktActivationEnergy)
        {
            MktInFahrenheit = mktInFahrenheit;
            MktActivationEnergy = mktActivationEnergy;
        }

        internal bool MktInFahrenheit { get; }
        /// <summary>
        /// Given in kJ/mol. In Fahrenheit mode, both the samples and the resulting MKT are in °F.
        /// </summary>
        internal double MktActivationEnergy { get; }
    }

    /// <summary>One channel of the full report: comment, approver, preset result, record file and chart.</summary>
    public class ParamsChannel
    {
        public ParamsChannel(string comment, string approvedBy, bool passed, string recordFileName, Image chart)
        {
            Comment = comment;
            ApprovedBy = approvedBy;
            Passed = passed;
            RecordFileName = recordFileName;
            // A null chart leaves the section without an image, and an empty comment leaves out
            // its line.
            Chart = chart;
        }

        internal string Comment { get; }
        internal string ApprovedBy { get; }
        /// <summary>The preset check result (passed), used when OptionsCode is 3.</summary>
        internal bool Passed { get; }
        /// <summary>
        /// Only the first channel's file name is shown, and only when ShowFileName is set.
        /// </summary>
        internal string RecordFileName { get; }
        internal Image Chart { get; }
    }
}
