/*
 * Plain settings for the reports: every member is an auto-property with no logic, so values stay
 * exactly as the host sets them, and the defaults are false, null, zero, DateTime.MinValue and
 * TimeSpan.Zero.
 */
using System;

namespace Melvitia.VisionDataModel
{
    /// <summary>
    /// Report settings kept by the host between sessions.
    /// </summary>
    public class ReportModel
    {
        public bool ShowFileName { get; set; }
        public string ReportTitle { get; set; }
        public string CompanyAddress { get; set; }
        public string CompanyLogoPath { get; set; }
        public string CompanyWebAddress { get; set; }
        public string ApprovedBy { get; set; }
        public uint ResultType { get; set; }
        public bool ShowAlarmStatistics { get; set; }
        public DateTime LastStartDate { get; set; }
        public TimeSpan LastStartTime { get; set; }
    }
}
