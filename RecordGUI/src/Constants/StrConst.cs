/*
 * Collects fixed strings as compile-time constants: separators, element and property names, trace
 * prefixes, XPath expressions for reading page media size options from a Print Schema document,
 * composite format strings and export file name suffixes.
 */
using System;

namespace Melvitia.Record.RecordGUI.Constants
{
    public static class StrConst
    {
        public const String FixComma = ",";
        public const String FixEmpty = "";
        public const String FixLineYAxisId = "yax";

        public const String FixThemeMelvitia = "Melvitia";
        public const String FixElemNameEllipse = "Ellipse";
        public const String FixElemPropAllInOneRolloverLineColor = "AllInOneRolloverLineColor";

        public const String FixTraceFetchCount = "FetchCount";
        public const String FixTraceFetchRange = "FetchRange: ";

        public const String FixNameChanByChanItems = "ChanByChanItems";
        public const String FixNameChanName = "ChanName";
        public const String FixNameGraphItemPanel = "GraphItemPanel";
        public const String FixZero = "0";

        public const String FixExceptGraphSettingsDataNull = "Data model of chart settings must be initialized.";
        /// <summary>
        /// Custom DateTime format with day first, four-digit year and a 24-hour clock.
        /// </summary>
        public const String FixDateTimeFormat = "dd.MM.yyyy HH:mm:ss";

        /// <summary>
        /// Prefix found on Print Schema keyword names; stripping it leaves the bare option name.
        /// </summary>
        public const String FixXmlNodeISONameStrPattern = "psk:";
        /// <summary>
        /// The XPath expressions use the psf prefix, so evaluating them needs a namespace manager
        /// that maps psf (and psk for the option filter).
        /// </summary>
        public const String FixXmlNodePathPropertyValue = "descendant::psf:Property/psf:Value";
        public const String FixXmlNodesPathOption = "//psf:Feature[@name='psk:PageMediaSize']/psf:Option";
        public const String FixXmlNodesPathScoredProperty = "descendant::psf:ScoredProperty";

        /// <summary>
        /// With String.Format, arguments 210 and 297 give " (210 x 297)", including the leading
        /// space.
        /// </summary>
        public const String FmtSizeInfo = " ({0} x {1})";
        public const String FixLineY2AxisId = "y2ax";
        public const String FixMemorySizeIs = "Size is ";
        public const String FixPropNameColumn = "Column";
        public const String FmtGetBinaryStatisticsChannel = "{0} {1}";
        public const String FmtGetAnalogStatisticsChannel = "{0} {1} {2}";
        public const String FixTraceAddedPage = "Added page: ";
        public const String FixTracePagePopulated = "Page populated: ";
        public const String FixTraceRemovedPage = "Removed Page: ";

        /// <summary>
        /// Suffixes for export file names, one per export kind.
        /// </summary>
        public const String EXPORT_TABLE_FILE_SUFFIX = "table";
        public const String EXPORT_STATISTICS_FILE_SUFFIX = "stat";
        public const String EXPORT_GRAPH_FILE_SUFFIX = "graph";
        public const String EXPORT_GRAPHS_FILE_SUFFIX = "graphs";
    }
}
