// Stand-in for the phone platform's IhtmlToPdfService: makes a real PDF file (PdfSharpCore) of the HTML of a design
// certificate or report: its headings, lines and tables are drawn as text on A4 pages in DejaVu Sans (HtmlBlocks
// reads them, DejaVuFontResolver gives the font). Then PDFComplete is raised with the file's path on the UI loop,
// after the caller, which subscribes once htmlToPdf has returned, has had its turn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using designIT_Mobile.Services;
using PdfSharpCore;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using Xamarin.Forms;

namespace PlatformServices
{
    public sealed class PhoneHtmlToPdfService : IhtmlToPdfService
    {
        public event EventHandler<string> PDFComplete;

        public void htmlToPdf(string html, string filename)
        {
            HtmlPdfWriter.Write(html, filename);
            Device.BeginInvokeOnMainThread(() => PDFComplete?.Invoke(this, filename));
        }
    }

    /// <summary>Draws the blocks of an HTML document onto the pages of a PDF file.</summary>
    public sealed class HtmlPdfWriter
    {
        private const double Margin = 40;
        private const double CellPad = 3;
        private const double BodySize = 9;
        private static readonly double[] sHeadingSizes = { BodySize, 16, 13, 11, 10, 9, 9 };

        private readonly PdfDocument mDocument = new PdfDocument();
        private readonly XPdfFontOptions mFontOptions = new XPdfFontOptions(PdfFontEncoding.Unicode);
        private PdfPage mPage;
        private XGraphics mGfx;
        private double mY;

        private HtmlPdfWriter()
        {
        }

        /// <summary>Writes the PDF of the HTML to the file (its folder is made when missing).</summary>
        public static void Write(string html, string filename)
        {
            DejaVuFontResolver.Use();
            List<HtmlBlock> blocks = HtmlBlocks.Read(html);
            HtmlPdfWriter writer = new HtmlPdfWriter();
            HtmlBlock title = blocks.FirstOrDefault(b => b.Kind == eHtmlBlockKind.Text && b.Heading > 0);
            writer.mDocument.Info.Title = title != null ? title.Text : Path.GetFileNameWithoutExtension(filename);
            writer.mDocument.Info.Creator = "designIT";
            writer.NewPage();
            foreach (HtmlBlock block in blocks)
            {
                if (block.Kind == eHtmlBlockKind.Text)
                    writer.DrawText(block);
                else if (block.Kind == eHtmlBlockKind.Table)
                    writer.DrawTable(block);
                else
                    writer.DrawRule();
            }
            writer.mGfx.Dispose();
            string folder = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(folder);
            writer.mDocument.Save(filename);
        }

        private double Width
        {
            get { return mPage.Width.Point - 2 * Margin; }
        }

        private void NewPage()
        {
            mGfx?.Dispose();
            mPage = mDocument.AddPage();
            mPage.Size = PageSize.A4;
            mGfx = XGraphics.FromPdfPage(mPage);
            mY = Margin;
        }

        /// <summary>Starts a new page when height does not fit below the current line.</summary>
        private void Room(double height)
        {
            if (mY + height > mPage.Height.Point - Margin && mY > Margin)
                NewPage();
        }

        private XFont Font(double size, bool bold)
        {
            return new XFont(DejaVuFontResolver.Family, size, bold ? XFontStyle.Bold : XFontStyle.Regular, mFontOptions);
        }

        private void DrawText(HtmlBlock block)
        {
            XFont font = Font(sHeadingSizes[Math.Min(block.Heading, 6)], block.Bold);
            double lineHeight = font.GetHeight();
            if (block.Heading > 0)
                mY += lineHeight / 3;
            foreach (string line in Wrap(block.Text, font, Width))
            {
                Room(lineHeight);
                double x = Margin;
                if (block.Centered)
                    x += (Width - mGfx.MeasureString(line, font).Width) / 2;
                mGfx.DrawString(line, font, XBrushes.Black, x, mY, XStringFormats.TopLeft);
                mY += lineHeight;
            }
            mY += block.Heading > 0 ? lineHeight / 2 : 2;
        }

        private void DrawRule()
        {
            Room(8);
            mY += 3;
            mGfx.DrawLine(new XPen(XColors.Black, 1.5), Margin, mY, Margin + Width, mY);
            mY += 5;
        }

        private void DrawTable(HtmlBlock table)
        {
            XFont regular = Font(BodySize, false);
            XFont bold = Font(BodySize, true);
            double lineHeight = regular.GetHeight();
            double[] widths = ColumnWidths(table, regular, bold);
            XPen line = new XPen(XColors.LightGray, 0.5);
            foreach (List<HtmlCell> row in table.Rows)
            {
                List<List<string>> cells = new List<List<string>>();
                for (int i = 0; i < row.Count; i++)
                    cells.Add(Wrap(row[i].Text, row[i].Bold ? bold : regular, ColumnSpan(widths, i, row.Count) - 2 * CellPad));
                double height = cells.Max(c => c.Count) * lineHeight + 2 * CellPad;
                Room(height);
                double x = Margin;
                for (int i = 0; i < row.Count; i++)
                {
                    double y = mY + CellPad;
                    foreach (string text in cells[i])
                    {
                        mGfx.DrawString(text, row[i].Bold ? bold : regular, XBrushes.Black, x + CellPad, y, XStringFormats.TopLeft);
                        y += lineHeight;
                    }
                    x += ColumnSpan(widths, i, row.Count);
                }
                mY += height;
                if (table.Rows.Count > 1)
                    mGfx.DrawLine(line, Margin, mY, Margin + Width, mY);
            }
            mY += lineHeight / 2;
        }

        /// <summary>The width of cell i of a row; the last cell of a short row spans the columns left.</summary>
        private static double ColumnSpan(double[] widths, int i, int cellsInRow)
        {
            return i == cellsInRow - 1 ? widths.Skip(i).Sum() : widths[i];
        }

        /// <summary>Columns share the page's width in proportion to their widest text, each getting its longest word.</summary>
        private double[] ColumnWidths(HtmlBlock table, XFont regular, XFont bold)
        {
            int columns = table.Rows.Max(r => r.Count);
            double[] natural = new double[columns];
            double[] least = new double[columns];
            foreach (List<HtmlCell> row in table.Rows)
            {
                for (int i = 0; i < row.Count; i++)
                {
                    XFont font = row[i].Bold ? bold : regular;
                    foreach (string part in row[i].Text.Split('\n'))
                    {
                        natural[i] = Math.Max(natural[i], mGfx.MeasureString(part, font).Width + 2 * CellPad);
                        foreach (string word in part.Split(' '))
                            least[i] = Math.Max(least[i], Math.Min(mGfx.MeasureString(word, font).Width + 2 * CellPad, Width / columns));
                    }
                }
            }
            double spare = Width - least.Sum();
            double wanted = natural.Select((n, i) => n - least[i]).Sum();
            double[] widths = new double[columns];
            for (int i = 0; i < columns; i++)
                widths[i] = least[i] + (wanted > 0 ? spare * (natural[i] - least[i]) / wanted : spare / columns);
            return widths;
        }

        /// <summary>The text broken into lines no wider than width: at spaces, and inside a word longer than a line.</summary>
        private List<string> Wrap(string text, XFont font, double width)
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in text.Split('\n'))
            {
                string current = "";
                foreach (string word in paragraph.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string tried = current.Length == 0 ? word : current + " " + word;
                    if (mGfx.MeasureString(tried, font).Width <= width)
                    {
                        current = tried;
                        continue;
                    }
                    if (current.Length > 0)
                        lines.Add(current);
                    current = word;
                    while (current.Length > 1 && mGfx.MeasureString(current, font).Width > width)
                    {
                        int fit = 1;
                        while (fit < current.Length - 1 && mGfx.MeasureString(current.Substring(0, fit + 1), font).Width <= width)
                            fit++;
                        lines.Add(current.Substring(0, fit));
                        current = current.Substring(fit);
                    }
                }
                lines.Add(current);
            }
            return lines;
        }
    }
}
