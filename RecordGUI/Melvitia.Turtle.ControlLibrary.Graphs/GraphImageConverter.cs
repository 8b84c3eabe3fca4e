using System.IO;
using System.Windows.Media.Imaging;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    /// <summary>
    /// Converts WPF chart bitmaps for the GDI+ based reports.
    /// </summary>
    public static class GraphImageConverter
    {
        /// <summary>
        /// A GDI+ bitmap of the same pixels and resolution, independent of any stream.
        /// </summary>
        public static System.Drawing.Image ImageWpfToGDI(BitmapSource src)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(src));
                // PNG is lossless and keeps alpha, so the pixels come through unchanged.
                encoder.Save(stream);
                stream.Position = 0;

                using (System.Drawing.Bitmap decoded = new System.Drawing.Bitmap(stream))
                {
                    // The copy is detached from the stream: a GDI+ bitmap read from a stream needs
                    // that stream open for its whole life, and this one is disposed on return.
                    System.Drawing.Bitmap result = new System.Drawing.Bitmap(decoded);
                    // The resolution is set from the WPF source so the report keeps the chart's
                    // physical size.
                    result.SetResolution((float)src.DpiX, (float)src.DpiY);
                    return result;
                }
            }
        }
    }
}
