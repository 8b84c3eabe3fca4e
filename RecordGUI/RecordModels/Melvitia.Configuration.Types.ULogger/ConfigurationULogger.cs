using System.Collections.Generic;

namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// Configuration of a ULogger (the codec device's Config).
    /// </summary>
    public class ConfigurationULogger
    {
        /// <summary>
        /// Both start as empty objects; only the setters can replace them, with null as well.
        /// </summary>
        public ModemULogger Modem { get; set; } = new ModemULogger();
    }

    /// <summary>
    /// Modem part of the ULogger configuration.
    /// </summary>
    public class ModemULogger
    {
        public List<MsgRecipient> SMSRecipients { get; set; } = new List<MsgRecipient>();
    }
}
