using System.Collections.Generic;

namespace Melvitia.Types.ErrorCodes
{
    /// <summary>
    /// Error codes that a ULogger channel reports instead of a measured value.
    /// </summary>
    public static class ULoggerChannelErrorCodes
    {
        /// <summary>
        /// Keys are the codes a channel sends in place of a value. The Multilogger table copies
        /// these entries once, when that class is first used, so later changes here do not reach
        /// it.
        /// </summary>
        public static Dictionary<int, string> DEV_ERR_CODE { get; } = new Dictionary<int, string>
        {
            { 1, "Sensor not connected" },
            { 2, "Sensor short circuit" },
            { 3, "Value out of measuring range" },
            { 4, "Sensor communication error" },
            { 5, "Measurement not ready" },
        };
    }

    /// <summary>
    /// Error codes that a Multilogger channel reports instead of a measured value.
    /// </summary>
    public static class MultiLoggerChannelErrorCodes
    {
        /// <summary>The ULogger's codes and the input overload.</summary>
        public static Dictionary<int, string> DEV_ERR_CODE { get; } = new Dictionary<int, string>(ULoggerChannelErrorCodes.DEV_ERR_CODE)
        {
            { 6, "Input overload" },
        };
    }
}
