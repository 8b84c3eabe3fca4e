/*
 * Report options: how a result value is obtained, and which time period a report covers.
 */
using System;

namespace Melvitia.Record.RecordGUI.ViewModels.ExportAndReportViewModels
{
    public enum ReportGetResultTypeEnum : UInt32
    {
        disabled,
        manual,
        auto,
        actual
    }

    public enum ReportTimePeriodEnum : Int32
    {
        all,
        filtered,
        week,
        month,
        custom
    }
}
