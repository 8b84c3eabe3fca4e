using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Template dla channel
    /// </summary>
    [Serializable]
    public class ChannelTemplateModel
    {
        /// <summary>
        /// Czy używa Y2
        /// </summary>
        [OptionalField]
        public bool? HasSecondYAxis;

        /// <summary>
        /// Grubość krzywej
        /// </summary>
        [OptionalField]
        public int? Thickness;

        /// <summary>
        /// Kolor krzywej
        /// </summary>
        [OptionalField]
        public string Color;


        /// <summary>
        /// Zwaca Kolor w sofmie do użycia w UI
        /// </summary>
        /// <returns></returns>
        public SolidColorBrush GetColor()
        {
            SolidColorBrush color = null;

            try
            {
                // Expects "#AARRGGBB": the first character is skipped and four hex pairs follow in
                // FromArgb order. Example: "#FF102030" gives alpha 255, red 16, green 32, blue 48.
                color = new SolidColorBrush(
                    System.Windows.Media.Color.FromArgb(byte.Parse(Color.Substring(1, 2), System.Globalization.NumberStyles.HexNumber),
                    byte.Parse(Color.Substring(3, 2), System.Globalization.NumberStyles.HexNumber),
                    byte.Parse(Color.Substring(5, 2), System.Globalization.NumberStyles.HexNumber),
                    byte.Parse(Color.Substring(7, 2), System.Globalization.NumberStyles.HexNumber)));
            }
            catch
            {

            }

            // Returns null when Color is null, shorter than nine characters or not hex, because
            // every parse error is caught.
            return color;

        }
    }
}
