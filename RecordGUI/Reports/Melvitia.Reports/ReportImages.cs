/*
 * Holds whole-page images for printing or export. Import puts them into a ReportDocument with no
 * margin. Print skips that document's layout and sends its images straight to a PrintDocument, one
 * image per printed page, using SetupPrint and SetupPages. ExportToAdobe first gives the document
 * the paper from SetupPages.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using Melvitia.Reports.Code;
using Melvitia.Reports.Objects;
using Melvitia.Reports.Settings;

namespace Melvitia.Reports
{
    /// <summary>Whole-page images (the caller drew the header into them): printed or exported one per page.</summary>
    public class ReportImages : IDisposable
    {
        private readonly ReportDocument document = new ReportDocument { Margin = 0 };

        public SetupPrint SetupPrint { get; } = new SetupPrint();

        public SetupPages SetupPages { get; } = new SetupPages();

        public void Import(List<ReportImageDataObject> images)
        {
            // A page break goes before every image except the first, so n images give n - 1
            // breaks, and an empty list adds nothing.
            for (int i = 0; i < images.Count; i++)
            {
                if (i > 0)
                    document.AddPageBreak();
                document.AddImage(images[i].Image);
            }
        }

        /// <summary>Prints without a dialog to the printer, copies and paper of SetupPrint and SetupPages.</summary>
        public void Print()
        {
            // The images are copied into a list so the PrintPage handler can take them by index.
            var images = document.Images.ToList();
            using (var printDocument = new PrintDocument())
            {
                // StandardPrintController prints without the progress dialog that PrintDocument
                // shows by default.
                printDocument.PrintController = new StandardPrintController();
                if (!string.IsNullOrEmpty(SetupPrint.Printer))
                    printDocument.PrinterSettings.PrinterName = SetupPrint.Printer;
                // PrinterSettings.Copies is a short, so the int setting is narrowed here.
                printDocument.PrinterSettings.Copies = (short)SetupPrint.Copies;
                // Printer paper sizes are in hundredths of an inch, so millimetres are divided by
                // 25.4 and multiplied by 100: 210 x 297 mm gives 827 x 1169.
                int width = (int)Math.Round(SetupPages.PaperWidth / 25.4 * 100), height = (int)Math.Round(SetupPages.PaperHeight / 25.4 * 100);
                // The first paper the printer lists that is within 4 hundredths of an inch on both
                // sides is used, for example 827 x 1169 for the values above. If none is that
                // close, a custom size is built from the computed numbers.
                printDocument.DefaultPageSettings.PaperSize = printDocument.PrinterSettings.PaperSizes.Cast<PaperSize>()
                    .FirstOrDefault(p => Math.Abs(p.Width - width) < 5 && Math.Abs(p.Height - height) < 5) ?? new PaperSize("Custom", width, height);
                printDocument.DefaultPageSettings.Landscape = SetupPages.Landscape;
                printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
                int index = 0;
                printDocument.PrintPage += (sender, e) =>
                {
                    // index lives outside the handler, so each PrintPage call draws the next
                    // image.
                    var image = images[index++];
                    // The image is fitted into a box at the origin whose size is the page bounds
                    // minus the hard margin on both sides of each axis.
                    e.Graphics.DrawImage(image, ReportDocument.Fit(image.Width, image.Height, 0, 0,
                        e.PageBounds.Width - 2 * e.PageSettings.HardMarginX, e.PageBounds.Height - 2 * e.PageSettings.HardMarginY));
                    // More pages are requested until the last image has been drawn.
                    e.HasMorePages = index < images.Count;
                };
                printDocument.Print();
            }
        }

        public void ExportToAdobe(string folder, string name)
        {
            // The paper is set at export time, so changes made to SetupPages after Import still
            // apply.
            document.SetPaper(SetupPages.PaperWidth, SetupPages.PaperHeight, SetupPages.Landscape);
            document.ExportToAdobe(folder, name);
        }

        public void Dispose() => document.Dispose();
    }
}
