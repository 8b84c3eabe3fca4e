/*
 * Collects a report as an ordered list of blocks and renders that list on demand, either to PDF
 * bytes through PdfPig or to a workbook through ClosedXML. The PDF writer keeps a vertical cursor
 * y that moves down from the top margin; Need and NewPage break pages, and page numbers are
 * stamped after all blocks, once the page count is known. Each export or preview rebuilds from the
 * blocks, so several outputs can be made from one document. Images handed in belong to the
 * document: Dispose frees them and clears the content, so it must come after the last export.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ClosedXML.Excel;
using Melvitia.Record.RecordDataTypes.StatisticsModels;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace Melvitia.Reports.Code
{
    /// <summary>A number of a table: written as its text in PDF and as a number in Excel.</summary>
    internal sealed class ReportNumber
    {
        public ReportNumber(double value, int decimals, string text)
        {
            Value = value;
            Decimals = decimals;
            Text = text;
        }

        public double Value { get; }
        public int Decimals { get; }
        public string Text { get; }

        public override string ToString() => Text;
    }

    /// <summary>A table cell with the two alarm marks of its sample.</summary>
    internal sealed class ReportMarkedCell
    {
        public ReportMarkedCell(object value, bool alarm1, bool alarm2)
        {
            Value = value;
            Alarm1 = alarm1;
            Alarm2 = alarm2;
        }

        public object Value { get; }
        public bool Alarm1 { get; }
        public bool Alarm2 { get; }
    }

    /// <summary>
    /// The content of one report (title, header lines, tables, images) and its writers:
    /// PDF with PdfPig's standard fonts, xlsx with ClosedXML, the file exports and the preview.
    /// </summary>
    internal sealed class ReportDocument : IDisposable
    {
        private const string DateTimeFormat = "dd.MM.yyyy HH:mm:ss";
        /// <summary>
        /// 72 points per inch over 25.4 mm per inch; for example, 210 mm gives about 595.3 points.
        /// </summary>
        private const double PointsPerMillimetre = 72 / 25.4;
        /// <summary>
        /// All sizes are in points. MarksWidth is 16: two 5-point marks, the 2-point gap between
        /// them and 4 points before the cell text.
        /// </summary>
        private const double TextSize = 9, TableSize = 8, RowHeight = 11, Padding = 4, MarkSize = 5, MarksWidth = 2 * MarkSize + 6;
        // Characters that the standard fonts write and read back as themselves, besides ASCII.
        private const string PdfExtraChars = "¡¢£¤¥§¨ª«¯´¶·¸º»¿ÆØßæøıŁłŒœƒ–—‘’‚“”„†‡•…‰‹›";

        private enum Kind { Title, Heading, Text, Line, Table, Image, PageBreak }

        /// <summary>
        /// One class serves every kind, and only the fields of its Kind are set: Text (plus Label
        /// for Line), Captions and Rows for Table, Image and MaxHeight for Image, and nothing for
        /// PageBreak.
        /// </summary>
        private sealed class Block
        {
            public Kind Kind;
            public string Text, Label;
            public string[] Captions;
            public List<object[]> Rows;
            public Image Image;
            public double MaxHeight;
        }

        /// <summary>
        /// Both writers walk this list in the order the blocks were added.
        /// </summary>
        private readonly List<Block> blocks = new List<Block>();

        /// <summary>Page size in points (A4 portrait by default) and its margin.</summary>
        private double PageWidth { get; set; } = 210 * PointsPerMillimetre;
        /// <summary>
        /// Changed only through SetPaper, and read by both the layout and the page numbering.
        /// </summary>
        private double PageHeight { get; set; } = 297 * PointsPerMillimetre;
        /// <summary>
        /// Also places the page number and footer at Margin/2. With a margin of 0 or less, no page
        /// numbers or footer are written.
        /// </summary>
        public double Margin { get; set; } = 36;

        /// <summary>Text printed at the foot of every page beside the page number.</summary>
        public string Footer { get; set; }

        /// <summary>
        /// Lazy query over the current blocks, so it reflects images added later. Dispose relies on
        /// it.
        /// </summary>
        public IEnumerable<Image> Images => blocks.Where(b => b.Kind == Kind.Image).Select(b => b.Image);

        /// <summary>
        /// The custom format treats ':' as the culture's time separator, so only the dots are
        /// fixed.
        /// </summary>
        public static string Period(DateTime start, DateTime end) =>
            start.ToString(DateTimeFormat) + " - " + end.ToString(DateTimeFormat);

        /// <summary>
        /// Landscape swaps the sides; for example, A4 (210, 297) in landscape becomes about 841.9 ×
        /// 595.3 points. This must be called before building, because layout reads PageWidth and
        /// PageHeight at every step.
        /// </summary>
        public void SetPaper(double widthMillimetres, double heightMillimetres, bool landscape)
        {
            PageWidth = (landscape ? heightMillimetres : widthMillimetres) * PointsPerMillimetre;
            PageHeight = (landscape ? widthMillimetres : heightMillimetres) * PointsPerMillimetre;
        }

        /// <summary>
        /// Empty titles are dropped. AddHeading below has no such check, so an empty heading still
        /// takes vertical space in the PDF.
        /// </summary>
        public void AddTitle(string text)
        {
            if (!string.IsNullOrEmpty(text))
                Add(new Block { Kind = Kind.Title, Text = text });
        }

        public void AddHeading(string text) => Add(new Block { Kind = Kind.Heading, Text = text });

        public void AddText(string text)
        {
            if (!string.IsNullOrEmpty(text))
                Add(new Block { Kind = Kind.Text, Text = text });
        }

        /// <summary>A header line "label: value", left out when not visible or empty.</summary>
        public void AddLine(bool visible, string label, string value)
        {
            if (visible && !string.IsNullOrEmpty(value))
                Add(new Block { Kind = Kind.Line, Label = label, Text = value });
        }

        /// <summary>A table; cells are strings, DateTime, ReportNumber, ReportMarkedCell or null.</summary>
        public void AddTable(string[] captions, List<object[]> rows) =>
            Add(new Block { Kind = Kind.Table, Captions = captions, Rows = rows });

        /// <summary>An image as wide as the page, or as high as maxHeight.</summary>
        public void AddImage(Image image, double maxHeight = double.MaxValue) =>
            Add(new Block { Kind = Kind.Image, Image = image, MaxHeight = maxHeight });

        public void AddPageBreak() => Add(new Block { Kind = Kind.PageBreak });

        /// <summary>
        /// One row per channel. Count goes in as a ReportNumber so Excel stores a whole number; the
        /// other figures are preformatted strings and stay text. No input means no table.
        /// </summary>
        public void AddAnalogStatistics(IEnumerable<AnalogStatisticsChannel> channels)
        {
            var rows = channels.Select(s => new object[]
            {
                s.Name, new ReportNumber(s.Count, 0, s.Count.ToString()),
                s.MinValueToString, s.MaxValueToString, s.AvgValueToString, s.MKTValueToString, s.StdValueToString
            }).ToList();
            if (rows.Count > 0)
                AddTable(new[] { "Channel", "Count", "Minimum", "Maximum", "Average", "MKT", "Std. deviation" }, rows);
        }

        public void AddBinaryStatistics(IEnumerable<BinaryStatisticsChannel> channels)
        {
            var rows = new List<object[]>();
            foreach (var s in channels)
            {
                // Each channel gives three rows: on state, off state and interrupt. For a channel
                // with only errors, the duration and count read "---". Counts are strings, so
                // Excel stores them as text.
                rows.Add(new object[] { s.Name, s.OnDescription, s.IsOnlyError ? "---" : s.OnDuringToString, s.IsOnlyError ? "---" : s.CountChangesToOn.ToString() });
                rows.Add(new object[] { s.Name, s.OffDescription, s.IsOnlyError ? "---" : s.OffDuringToString, s.IsOnlyError ? "---" : s.CountChangesToOff.ToString() });
                rows.Add(new object[] { s.Name, "Interrupt", s.IsOnlyError ? "---" : s.InteruptDuringToString, s.IsOnlyError ? "---" : s.CountOfInterupt.ToString() });
            }
            if (rows.Count > 0)
                AddTable(new[] { "Channel", "State", "Duration", "Count of changes" }, rows);
        }

        private void Add(Block block) => blocks.Add(block);

        /// <summary>
        /// The whole PDF is built in memory before the file is opened for writing.
        /// </summary>
        public void ExportToAdobe(string folder, string name) => WriteFile(folder, name + ".pdf", stream => stream.Write(BuildPdf()));

        /// <summary>
        /// The workbook is disposed right after saving; each export builds a new one.
        /// </summary>
        public void ExportToExcel(string folder, string name) => WriteFile(folder, name + ".xlsx", stream =>
        {
            using (var workbook = BuildXlsx())
                workbook.SaveAs(stream);
        });

        /// <summary>Writes the PDF to a temporary file and opens it in the system's viewer.</summary>
        public void Show()
        {
            // A new GUID per call (32 hex digits with format "N") keeps a second preview from
            // clashing with a file the viewer still holds open.
            string path = Path.Combine(Path.GetTempPath(), "Report_" + Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllBytes(path, BuildPdf());
            // UseShellExecute lets the operating system open the file with its associated PDF
            // viewer rather than trying to run it as a program.
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        /// <summary>Creates the folder, overwrites the file; every write error comes out as an IOException.</summary>
        private static void WriteFile(string folder, string fileName, Action<Stream> write)
        {
            // FileMode.Create truncates an existing file. An UnauthorizedAccessException, such as
            // a denied folder or a read-only file, is rethrown as an IOException carrying the
            // original message and inner exception, so callers can catch IOException for access
            // errors.
            try
            {
                Directory.CreateDirectory(folder);
                using (var stream = new FileStream(Path.Combine(folder, fileName), FileMode.Create, FileAccess.Write))
                    write(stream);
            }
            catch (UnauthorizedAccessException exception)
            {
                throw new IOException(exception.Message, exception);
            }
        }

        /// <summary>The largest rectangle of the given aspect that fits the area, centred in it.</summary>
        public static RectangleF Fit(double width, double height, double x, double y, double areaWidth, double areaHeight)
        {
            // The smaller scale keeps both sides inside the area, and the leftover is split on
            // both sides. Example: a 400×200 source into a 100×100 area at (0,0) gives scale 0.25,
            // size 100×50 and y 25.
            double scale = Math.Min(areaWidth / width, areaHeight / height);
            return new RectangleF((float)(x + (areaWidth - width * scale) / 2), (float)(y + (areaHeight - height * scale) / 2),
                (float)(width * scale), (float)(height * scale));
        }

        /// <summary>
        /// Dates use the report format, marked cells show their inner value, ReportNumber shows its
        /// Text, and null gives an empty string.
        /// </summary>
        private static string CellText(object cell) => cell switch
        {
            DateTime dateTime => dateTime.ToString(DateTimeFormat),
            ReportMarkedCell marked => CellText(marked.Value),
            _ => cell?.ToString() ?? string.Empty
        };

        #region PDF

        /// <summary>
        /// PDF state used only while BuildPdf runs. y is the top of the free space, measured up
        /// from the page bottom as in PDF coordinates, and it decreases as content is written.
        /// </summary>
        private PdfDocumentBuilder builder;
        private PdfDocumentBuilder.AddedFont font, bold;
        private readonly List<PdfPageBuilder> pages = new List<PdfPageBuilder>();
        private PdfPageBuilder page;
        private double y;

        private byte[] BuildPdf()
        {
            // The using assigns the field, so every helper below writes through the same builder.
            // It is disposed once the bytes are built.
            using (builder = new PdfDocumentBuilder())
            {
                font = builder.AddStandard14Font(Standard14Font.Helvetica);
                bold = builder.AddStandard14Font(Standard14Font.HelveticaBold);
                // The page list outlives a build, so it is emptied here; otherwise a second build
                // would number the old pages too.
                pages.Clear();
                NewPage();
                foreach (var block in blocks)
                {
                    switch (block.Kind)
                    {
                        case Kind.Title:
                            WriteWrapped(block.Text, 14, bold, 8);
                            break;
                        case Kind.Heading:
                            Space(6);
                            WriteWrapped(block.Text, 10, bold, 2);
                            break;
                        case Kind.Text:
                            WriteWrapped(block.Text, TextSize, font, 2);
                            break;
                        case Kind.Line:
                            // This reserves the same height that WriteWrapped reserves for its
                            // first line, so the bold label and the first value line always land
                            // on the same page.
                            Need(TextSize + 3);
                            page.AddText(PdfText(block.Label + ":"), TextSize, new PdfPoint(Margin, y - TextSize), bold);
                            // The value starts 90 points from the margin, so labels must fit in
                            // that width. Longer values wrap within the remaining width.
                            WriteWrapped(block.Text, TextSize, font, 3, 90);
                            break;
                        case Kind.Table:
                            // Space does nothing at the top of a page, so a table that opens a
                            // page gets no leading gap.
                            Space(4);
                            WriteTable(block.Captions, block.Rows);
                            Space(4);
                            break;
                        case Kind.Image:
                            WriteImage(block.Image, block.MaxHeight);
                            break;
                        case Kind.PageBreak:
                            // This always starts a new page, even when the current one is still
                            // empty.
                            NewPage();
                            break;
                    }
                }
                // Runs after all blocks so that the total is known. The number is right-aligned at
                // the right margin and the footer sits at the left, both in the bottom margin.
                for (int i = 0; i < pages.Count && Margin > 0; i++)
                {
                    string number = $"Page {i + 1} / {pages.Count}";
                    pages[i].AddText(number, 7, new PdfPoint(PageWidth - Margin - Width(number, 7, font), Margin / 2), font);
                    if (!string.IsNullOrEmpty(Footer))
                        pages[i].AddText(PdfText(Footer), 7, new PdfPoint(Margin, Margin / 2), font);
                }
                return builder.Build();
            }
        }

        private void NewPage()
        {
            page = builder.AddPage(PageWidth, PageHeight);
            pages.Add(page);
            // The cursor returns to the top margin; IsPageEmpty tests against this value.
            y = PageHeight - Margin;
        }

        /// <summary>
        /// True until something lowers y. It stops Need from adding blank pages and Space from
        /// adding gaps at a page top.
        /// </summary>
        private bool IsPageEmpty => y >= PageHeight - Margin;

        private double ContentWidth => PageWidth - 2 * Margin;

        /// <summary>Starts a new page when the height does not fit what is left of this one.</summary>
        private void Need(double height)
        {
            // On an empty page this never breaks, so a block taller than the page stays there
            // instead of looping. Example on A4 with a 36-point margin: at y = 40, Need(12) gives
            // 28 < 36 and starts a new page.
            if (y - height < Margin && !IsPageEmpty)
                NewPage();
        }

        private void Space(double height)
        {
            if (!IsPageEmpty)
                y -= height;
        }

        private void WriteWrapped(string text, double size, PdfDocumentBuilder.AddedFont textFont, double gap, double indent = 0)
        {
            // Text is converted before wrapping, so widths are measured on the characters that are
            // actually written. Empty lines still lower y, which keeps blank paragraphs as
            // vertical space.
            foreach (string line in Wrap(PdfText(text), size, textFont, ContentWidth - indent))
            {
                Need(size + gap);
                if (line.Length > 0)
                    page.AddText(line, size, new PdfPoint(Margin + indent, y - size), textFont);
                y -= size + gap;
            }
        }

        private IEnumerable<string> Wrap(string text, double size, PdfDocumentBuilder.AddedFont textFont, double width)
        {
            // Greedy wrap: words are added while the measured width fits. A single word wider than
            // the width goes on its own line unbroken. Example with width 100: if "aaa bbb" is 80
            // wide and "aaa bbb ccc" is 120, the lines are "aaa bbb" and "ccc". Repeated spaces
            // give empty words, so extra spaces are kept.
            foreach (string paragraph in text.Split('\n'))
            {
                string line = string.Empty;
                foreach (string word in paragraph.Split(' '))
                {
                    string longer = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && Width(longer, size, textFont) > width)
                    {
                        yield return line;
                        line = word;
                    }
                    else
                        line = longer;
                }
                yield return line;
            }
        }

        private double Width(string text, double size, PdfDocumentBuilder.AddedFont textFont)
        {
            // Measures on the current page, so a page must exist, which is only true inside
            // BuildPdf. The width is the span from the first glyph's start to the last glyph's
            // end; empty text gives 0.
            var letters = page.MeasureText(text, size, new PdfPoint(0, 0), textFont);
            return letters.Count == 0 ? 0 : letters[letters.Count - 1].EndBaseLine.X - letters[0].StartBaseLine.X;
        }

        /// <summary>
        /// Writes a table: columns as wide as their widest text, split into parts that fit the page width
        /// (each part repeats the first column), rows flowing over pages with the captions repeated.
        /// </summary>
        private void WriteTable(string[] captions, List<object[]> rows)
        {
            int count = captions.Length;
            // Each row is padded or cut to the caption count, and missing cells become empty.
            // Cells beyond the captions are not printed.
            var texts = rows.Select(row => Enumerable.Range(0, count).Select(i => PdfText(CellText(i < row.Length ? row[i] : null))).ToArray()).ToList();
            var captionTexts = captions.Select(PdfText).ToArray();
            var widths = new double[count];
            var maxChars = new int[count];
            var marked = new bool[count];
            for (int i = 0; i < count; i++)
            {
                // The text with the most characters stands for the column's widest text; ties keep
                // the first one found.
                string longest = texts.Select(t => t[i]).Aggregate(string.Empty, (a, b) => b.Length > a.Length ? b : a);
                // A column gets room for marks if any row holds a marked cell there.
                marked[i] = rows.Any(row => i < row.Length && row[i] is ReportMarkedCell);
                // The text width is at least 1 so that the maxChars division below never divides
                // by zero.
                double textWidth = Math.Max(Width(longest, TableSize, font), 1), extra = 2 * Padding + (marked[i] ? MarksWidth : 0);
                double natural = Math.Max(Width(captionTexts[i], TableSize, bold), textWidth) + extra;
                // The first column is capped at half the content width, and each other column at
                // what is left beside the first, because every part repeats column 0. Example on
                // portrait A4: content is about 523.3, so column 0 is at most about 261.6; with
                // column 0 at 80, others get at most about 443.3.
                double limit = i == 0 ? ContentWidth / 2 : ContentWidth - widths[0];
                widths[i] = Math.Min(natural, limit);
                // texts of a column narrowed to the page are cut
                maxChars[i] = natural <= limit ? int.MaxValue : (int)(longest.Length * (limit - extra) / textWidth);
            }
            var parts = new List<List<int>>();
            // The loop runs at least once, so a one-column table still gets the part [0]. Example:
            // widths 80, 200, 200, 100 within 523.3 give [0,1,2] (480), then [0,3], because 480 +
            // 100 would exceed the width.
            for (int i = 1; i < count || parts.Count == 0; i++)
            {
                if (parts.Count == 0 || parts[parts.Count - 1].Sum(c => widths[c]) + (i < count ? widths[i] : 0) > ContentWidth)
                    parts.Add(new List<int> { 0 });
                if (i < count)
                    parts[parts.Count - 1].Add(i);
            }
            foreach (var part in parts)
            {
                // This keeps the caption row from ending a page without at least one data row
                // under it.
                Need(2 * RowHeight);
                WriteRow(part, widths, marked, c => captionTexts[c], null, bold);
                for (int r = 0; r < rows.Count; r++)
                {
                    // A row-level break that repeats the captions. y is never at the page top
                    // here, so the direct check is enough.
                    if (y - RowHeight < Margin)
                    {
                        NewPage();
                        WriteRow(part, widths, marked, c => captionTexts[c], null, bold);
                    }
                    var text = texts[r];
                    WriteRow(part, widths, marked, c => text[c].Length > maxChars[c] ? text[c].Substring(0, maxChars[c]) : text[c], rows[r], font);
                }
                // A gap separates one column part from the next.
                Space(RowHeight);
            }
        }

        /// <summary>A row of cells; the alarm marks of a cell go before its value.</summary>
        private void WriteRow(List<int> columns, double[] widths, bool[] marked, Func<int, string> text, object[] row, PdfDocumentBuilder.AddedFont textFont)
        {
            // A null row marks the caption row: no mark offset, and an underline across the
            // written columns. Text sits 3 points above the row bottom.
            double x = Margin;
            foreach (int c in columns)
            {
                double textX = x + Padding + (marked[c] && row != null ? MarksWidth : 0);
                page.AddText(text(c), TableSize, new PdfPoint(textX, y - RowHeight + 3), textFont);
                if (row != null && c < row.Length && row[c] is ReportMarkedCell cell)
                {
                    DrawMark(x + Padding, cell.Alarm1);
                    DrawMark(x + Padding + MarkSize + 2, cell.Alarm2);
                }
                x += widths[c];
            }
            if (row == null)
                page.DrawLine(new PdfPoint(Margin, y - RowHeight), new PdfPoint(x, y - RowHeight), 0.5);
            y -= RowHeight;
        }

        /// <summary>
        /// A filled red square shows an alarm that is on. The outline is always drawn, so an off
        /// alarm is an empty box. The colour is reset so that later text is not red.
        /// </summary>
        private void DrawMark(double x, bool on)
        {
            var position = new PdfPoint(x, y - RowHeight + 3);
            if (on)
            {
                page.SetTextAndFillColor(255, 0, 0);
                page.DrawRectangle(position, MarkSize, MarkSize, 0.5, true);
                page.ResetColor();
            }
            page.DrawRectangle(position, MarkSize, MarkSize, 0.5);
        }

        /// <summary>Scales the image to the content width (keeping its aspect), on a new page when it does not fit.</summary>
        private void WriteImage(Image image, double maxHeight)
        {
            // The height is the image scaled to the content width, capped by maxHeight and by one
            // page's content height. Example: an 800×400 image at width 523.3 gives about 261.6,
            // but a logo with maxHeight 60 gets 60 and Fit centres it narrower.
            double height = Math.Min(image.Height * ContentWidth / image.Width, Math.Min(maxHeight, PageHeight - 2 * Margin));
            Need(height);
            // RectangleF.Bottom is Y + Height, which is the top edge in PDF's upward coordinates,
            // so the PdfRectangle below gets left, bottom, right and top.
            var area = Fit(image.Width, image.Height, Margin, y - height, ContentWidth, height);
            using (var png = new MemoryStream())
            {
                // Each build encodes the image to PNG again.
                image.Save(png, ImageFormat.Png);
                page.AddPng(png.ToArray(), new PdfRectangle(area.X, area.Y, area.Right, area.Bottom));
            }
            y -= height + 6;
        }

        /// <summary>Makes the text writable with the standard fonts: accents dropped, a few signs spelled out, others '?'.</summary>
        private static string PdfText(string text)
        {
            // FormD splits accented letters into a base letter and combining marks, and the marks
            // are then dropped, so "é" becomes "e". Whitespace other than a newline, such as tabs,
            // carriage returns or non-breaking spaces, becomes a space. Example: "25 °C" becomes
            // "25 degC". Other characters the fonts lack become "?". Null gives an empty string.
            var result = new StringBuilder(text?.Length ?? 0);
            foreach (char c in (text ?? string.Empty).Normalize(NormalizationForm.FormD))
            {
                if (c >= ' ' && c <= '~' || PdfExtraChars.IndexOf(c) >= 0)
                    result.Append(c);
                else if (char.IsWhiteSpace(c))
                    result.Append(c == '\n' ? '\n' : ' ');
                else if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    result.Append(c switch { '°' => "deg", 'µ' => "u", '±' => "+/-", '×' => "x", '²' => "2", '³' => "3", '©' => "(c)", _ => "?" });
            }
            return result.ToString();
        }

        #endregion

        #region Excel

        /// <summary>
        /// A single sheet written from a 1-based row cursor. Image and page break blocks are not
        /// written to the sheet. Headings and tables each leave a blank row before them.
        /// </summary>
        private XLWorkbook BuildXlsx()
        {
            var workbook = new XLWorkbook();
            var sheet = workbook.Worksheets.Add("Report");
            int row = 1;
            // The most characters per zero-based column across all table captions and cells;
            // header lines do not count toward it.
            var columnChars = new Dictionary<int, int>();
            foreach (var block in blocks)
            {
                switch (block.Kind)
                {
                    case Kind.Title:
                    case Kind.Heading:
                        if (block.Kind == Kind.Heading) row++;
                        sheet.Cell(row, 1).Value = block.Text;
                        // The row advances only after styling, so the value and the style apply to
                        // the same cell.
                        sheet.Cell(row++, 1).Style.Font.SetBold().Font.SetFontSize(block.Kind == Kind.Title ? 14 : 11);
                        break;
                    case Kind.Text:
                        sheet.Cell(row++, 1).Value = block.Text;
                        break;
                    case Kind.Line:
                        sheet.Cell(row, 1).Value = block.Label;
                        sheet.Cell(row, 1).Style.Font.SetBold();
                        // The label goes in column A and the value in column B.
                        sheet.Cell(row++, 2).Value = block.Text;
                        break;
                    case Kind.Table:
                        row++;
                        for (int c = 0; c < block.Captions.Length; c++)
                        {
                            sheet.Cell(row, c + 1).Value = block.Captions[c];
                            sheet.Cell(row, c + 1).Style.Font.SetBold();
                            Widen(columnChars, c, block.Captions[c]);
                        }
                        row++;
                        foreach (var cells in block.Rows)
                        {
                            // Unlike the PDF, cells beyond the caption count are still written.
                            for (int c = 0; c < cells.Length; c++)
                            {
                                SetCell(sheet.Cell(row, c + 1), cells[c]);
                                Widen(columnChars, c, CellText(cells[c]));
                            }
                            row++;
                        }
                        break;
                }
            }
            foreach (var column in columnChars)
                sheet.Column(column.Key + 1).Width = Math.Min(column.Value + 2, 60);
            return workbook;
        }

        private static void Widen(Dictionary<int, int> columnChars, int column, string text)
        {
            // A missing column leaves chars at 0.
            columnChars.TryGetValue(column, out int chars);
            columnChars[column] = Math.Max(chars, text.Length);
        }

        /// <summary>
        /// Dates and numbers stay typed values with a display format, marked cells write their
        /// inner value, and anything else becomes text.
        /// </summary>
        private static void SetCell(IXLCell cell, object value)
        {
            switch (value)
            {
                case DateTime dateTime:
                    cell.Value = dateTime;
                    cell.Style.DateFormat.Format = DateTimeFormat;
                    break;
                case ReportNumber number:
                    cell.Value = number.Value;
                    // For example, 2 decimals give the format "0.00" and 0 decimals give "0".
                    cell.Style.NumberFormat.Format = number.Decimals > 0 ? "0." + new string('0', number.Decimals) : "0";
                    break;
                case ReportMarkedCell marked:
                    SetCell(cell, marked.Value);
                    // Either alarm shades the cell light red, because a sheet cell has no room for
                    // the two separate marks.
                    if (marked.Alarm1 || marked.Alarm2)
                        cell.Style.Fill.BackgroundColor = XLColor.FromArgb(255, 200, 200);
                    break;
                default:
                    cell.Value = value?.ToString();
                    break;
            }
        }

        #endregion

        /// <summary>Disposes the images given to the report and drops the content.</summary>
        public void Dispose()
        {
            // Every image block is disposed, including logos and charts passed in by callers, so
            // those images must not be used afterwards. After the clear, a later export would be
            // empty.
            foreach (var image in Images)
                image?.Dispose();
            blocks.Clear();
        }
    }
}
