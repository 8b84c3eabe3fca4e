/*
 * Looks up the display name of a device kind in a map that the caller fills, and falls back to the
 * kind's number as text.
 */
using System.Collections.Generic;

namespace Melvitia.VisionDataModel
{
    /// <summary>
    /// Names of the device kinds.
    /// </summary>
    public class DeviceTypesNames
    {
        public Dictionary<ushort, string> Names { get; } = new Dictionary<ushort, string>();

        public string GetName(ushort kind)
        {
            return Names.TryGetValue(kind, out string name) ? name : kind.ToString();
        }
    }
}
