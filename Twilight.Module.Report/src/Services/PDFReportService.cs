/*
 * Builds PDF reports from page objects. InsertPage collects the pages, and GenerateAndSave creates
 * a new MigraDoc document with fixed margins and a set of named styles, gives each page a section
 * to fill and renders the result to a file with the PDFsharp renderer. The PdfDocument overload
 * renders to a temporary file and copies its pages into a document the caller holds open. The page
 * list persists between calls until Clear or RemovePage, so a second GenerateAndSave renders the
 * same pages again.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using PdfSharpCore.Pdf;
using System.Collections.Generic;
using Twilight.Module.Report.Documents;
using Twilight.Module.Report;
using System.Windows;
using MigraDocCore.DocumentObjectModel.Shapes.Charts;
using Twilight.Control;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Pdf.IO;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using Twilight.Infrastructure.Extensions;

namespace Twilight.Module.Report.Services
{
    public class PDFReportService : IPDFReportService
    {
        // MigraDocCore loads every image file (AddImage, new Image) through this source, set once.
        static PDFReportService()
        {
            ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
        }

        public PDFReportService()
        {
        }

        public IPDFReportService Clear()
        {
            _document.Sections.Clear();
            _reportContents.Clear();
            return this;
        }

        public bool GenerateAndSave(string filename)
        {
            // A null or empty name returns false without writing anything. A rendering or save
            // failure throws rather than returning false.
            if (null == filename || string.IsNullOrEmpty(filename))
            {
                return false;
            }

            // A new Document is created on each call, so styles and sections from a previous call
            // are not carried over. Margins are 1 cm at the top and 0.5 cm on the other sides.
            var contents = new Document();
            contents.DefaultPageSetup.TopMargin = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(1);
            contents.DefaultPageSetup.LeftMargin = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(0.5);
            contents.DefaultPageSetup.RightMargin = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(0.5);
            contents.DefaultPageSetup.BottomMargin = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(0.5);

            {
                // Every custom style below is based on Normal, so each inherits this 9 pt size
                // unless it sets its own, as Title (16) and Subtitle (14) do.
                var normal = contents.Styles[StyleNames.Normal];
                normal.Font.Size = 9;
            }

            {
                // Alignment is the only change from Normal here. The colour variants further down
                // combine DarkGreen or OrangeRed with left, right or centre alignment.
                var cnormal = contents.Styles.AddStyle(ReportStyleNames.CenterNormal, StyleNames.Normal);
                cnormal.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            }

            {
                var rnormal = contents.Styles.AddStyle(ReportStyleNames.RightNormal, StyleNames.Normal);
                rnormal.ParagraphFormat.Alignment = ParagraphAlignment.Right;
            }

            {
                var bold = contents.Styles.AddStyle(ReportStyleNames.Bold, StyleNames.Normal);
                bold.Font.Bold = true;
            }

            {
                var bold = contents.Styles.AddStyle(ReportStyleNames.CenterBold, StyleNames.Normal);
                bold.Font.Bold = true;
                bold.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            }

            {
                var italic = contents.Styles.AddStyle(ReportStyleNames.Italic, StyleNames.Normal);
                italic.Font.Italic = true;
            }

            {
                // Title is the only style that is both centred and enlarged; Subtitle keeps
                // Normal's left alignment. Both add 10 pt of space above.
                var title = contents.Styles.AddStyle(ReportStyleNames.Title, StyleNames.Normal);
                title.Font.Size = 16;
                title.Font.Bold = true;
                title.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                title.ParagraphFormat.SpaceBefore = "10pt";
            }
            {
                var subtitle = contents.Styles.AddStyle(ReportStyleNames.Subtitle, StyleNames.Normal);
                subtitle.Font.Size = 14;
                subtitle.Font.Bold = true;
                subtitle.ParagraphFormat.SpaceBefore = "10pt";
            }

            {
                var green = contents.Styles.AddStyle(ReportStyleNames.GreenNormal, StyleNames.Normal);
                green.Font.Color = Colors.DarkGreen;
            }

            {
                var red = contents.Styles.AddStyle(ReportStyleNames.RedNormal, StyleNames.Normal);
                red.Font.Color = Colors.OrangeRed;
            }

            {
                var rightgreen = contents.Styles.AddStyle(ReportStyleNames.GreenRightNormal, StyleNames.Normal);
                rightgreen.Font.Color = Colors.DarkGreen;
                rightgreen.ParagraphFormat.Alignment = ParagraphAlignment.Right;
            }

            {
                var rightred = contents.Styles.AddStyle(ReportStyleNames.RedRightNormal, StyleNames.Normal);
                rightred.Font.Color = Colors.OrangeRed;
                rightred.ParagraphFormat.Alignment = ParagraphAlignment.Right;
            }

            {
                var centergreen = contents.Styles.AddStyle(ReportStyleNames.GreenCenterNormal, StyleNames.Normal);
                centergreen.Font.Color = Colors.DarkGreen;
                centergreen.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            }

            {
                var centerread = contents.Styles.AddStyle(ReportStyleNames.RedCenterNormal, StyleNames.Normal);
                centerread.Font.Color = Colors.OrangeRed;
                centerread.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            }

            // The styles must exist before this step, because pages refer to them by name. Each
            // page writes into the document's last section, so each gets its own, in insertion order.
            _reportContents.ForEach(x => { contents.AddSection(); x.CreateContent(contents); });

            // Unicode, so that text such as the ohm sign is embedded as written.
            var renderer = new PdfDocumentRenderer(true);
            // RenderDocument lays out all the sections into renderer.PdfDocument, which is then
            // written to filename.
            renderer.Document = contents;
            renderer.RenderDocument();
            renderer.PdfDocument.Save(filename);
            return true;
        }

        /// <summary>
        /// Renders the pages to a temporary file and appends its pages to outPdf.
        /// </summary>
        public bool GenerateAndSave(PdfDocument outPdf)
        {
            // The temporary file comes from TempPath and is read in Import mode, which PDFsharp
            // requires for pages that are added to another document. This method returns true in
            // every case that does not throw.
            var filename = TempPath.GetTempFileName();
            GenerateAndSave(filename);
            var input = PdfReader.Open(filename, PdfDocumentOpenMode.Import);
            for (int i = 0; i < input.PageCount; i++)
            {
                outPdf.AddPage(input.Pages[i]);
            }
            input.Close();
            return true;
        }

        /// <summary>
        /// True when the font of the Normal style is found among the installed fonts.
        /// </summary>
        public bool IsFontInstalled()
        {
            // Reads the default font name of a fresh MigraDoc document; GenerateAndSave changes
            // only the size of Normal, so this is the font its reports use.
            var fontName = new Document().Styles[StyleNames.Normal].Font.Name;
            // With NullIfFontNotFound set, a face that cannot be resolved comes back as null, and
            // this turns that into false.
            return new FontResolver { NullIfFontNotFound = true }.ResolveTypeface(fontName, false, false) != null;
        }

        public IPDFReportService InsertPage(IPDFPage content)
        {
            _reportContents.Add(content);
            return this;
        }

        /// <summary>
        /// Pages waiting to be rendered, in insertion order; the list may hold the same page more
        /// than once.
        /// </summary>
        private List<IPDFPage> _reportContents = new List<IPDFPage>();
        private Document _document = new Document();

        /// <summary>
        /// Removes only the first occurrence of content, so a page inserted twice keeps its second
        /// copy.
        /// </summary>
        public IPDFReportService RemovePage(IPDFPage content)
        {
            _reportContents.Remove(content);
            return this;
        }
    }
}
