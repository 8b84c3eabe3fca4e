using System.Windows.Media;

namespace Melvitia.Turtle.ControlLibrary.Colors.Graph
{
    /// <summary>
    /// The line colours of the charts, one per channel.
    /// </summary>
    public static class GraphLineColors
    {
        private static readonly Color[] palette =
        {
            Color.FromRgb(0x1F, 0x77, 0xB4),
            Color.FromRgb(0xD6, 0x27, 0x28),
            Color.FromRgb(0x2C, 0xA0, 0x2C),
            Color.FromRgb(0xFF, 0x7F, 0x0E),
            Color.FromRgb(0x94, 0x67, 0xBD),
            Color.FromRgb(0x8C, 0x56, 0x4B),
            Color.FromRgb(0xE3, 0x77, 0xC2),
            Color.FromRgb(0x7F, 0x7F, 0x7F),
            Color.FromRgb(0xBC, 0xBD, 0x22),
            Color.FromRgb(0x17, 0xBE, 0xCF),
        };

        /// <summary>The colour of the index-th line; the palette repeats after its last colour.</summary>
        public static Color GetLineColor(int index)
        {
            // E.g. index 12 gives palette[2]. The index must be 0 or more: a negative remainder
            // throws IndexOutOfRangeException.
            return palette[index % palette.Length];
        }
    }
}
