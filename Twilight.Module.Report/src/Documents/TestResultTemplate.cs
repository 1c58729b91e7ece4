/*
 * Provides the shared layout for test result pages: a header showing the logo, label and result, a
 * footer showing version, print time and contact, and a four-column summary table. CreateContent
 * checks that TestResult is set and then writes the header and footer into the document's last
 * section. Derived pages call it before adding their own body. SetCommonTable creates the summary
 * table, which the insert methods then fill row by row, so it must be called before them.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.Models;
using Twilight.Module.Report.Services;
using ImageSource = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource;

namespace Twilight.Module.Report.Documents
{
    public class TestResultTemplate : IPDFPage
    {
        /// <summary>
        /// Created by SetCommonTable and shared by both insert methods; null before that call.
        /// </summary>
        private MigraDocCore.DocumentObjectModel.Tables.Table _commonTable;
        protected readonly IImageConverter _image;
        private readonly IAppSettingService _appSetting;

        /// <summary>
        /// Must be assigned before CreateContent; DefineHeader reads its result type and label.
        /// </summary>
        public TestResult TestResult { set; get; }

        public TestResultTemplate(IImageConverter image, IAppSettingService appSetting)
        {
            _image = image;
            _appSetting = appSetting;
        }

        /// <summary>
        /// The null check runs before any header or footer content is added, so a missing result
        /// leaves the document unchanged.
        /// </summary>
        public virtual IPDFPage CreateContent(Document document)
        {
            if (TestResult == null)
                throw new ArgumentNullException("Please set test result object");

            DefineHeader(document.LastSection.Headers.Primary);
            DefineFooter(document.LastSection.Footers.Primary);

            return this;
        }

        /// <summary>
        /// Three 6.5 cm columns. The first row holds the entry assembly's version, the app name and
        /// the local time when the page is built.
        /// </summary>
        protected void DefineFooter(HeaderFooter primary)
        {
            var table = primary.AddTable();
            table.AddColumn(Unit.FromCentimeter(6.5)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(6.5)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(6.5)).Format.Alignment = ParagraphAlignment.Right;

            var row = table.AddRow();
            row.Cells[0].AddParagraph(Resources.Version + ": " + Assembly.GetEntryAssembly().GetName().Version.ToString());
            row.Cells[0].Style = "Normal";

            row.Cells[1].AddParagraph(Resources.AppName);
            row.Cells[1].Style = "CenterNormal";

            row.Cells[2].AddParagraph(Resources.ReportPrinted + ": " + DateTime.Now.ToString());
            row.Cells[2].Style = "RightNormal";

            // The second row carries fixed left text. The contact goes in the right cell only when
            // CompanyContact is non-empty; otherwise that cell stays blank.
            row = table.AddRow();
            row.Cells[0].AddParagraph("vendor-site.example");
            row.Cells[0].Style = "Normal";
            if (!string.IsNullOrEmpty(_appSetting.CompanyContact))
            {
                row.Cells[2].AddParagraph(_appSetting.CompanyContact);
                row.Cells[2].Style = "RightNormal";
            }
        }

        /// <summary>
        /// Four columns; the third gets no content in this method.
        /// </summary>
        protected void DefineHeader(HeaderFooter primary)
        {
            var table = primary.AddTable();
            table.AddColumn(Unit.FromCentimeter(6.5)).Format.Alignment = ParagraphAlignment.Left;
            table.AddColumn(Unit.FromCentimeter(6.5)).Format.Alignment = ParagraphAlignment.Center;
            table.AddColumn(Unit.FromCentimeter(5.0)).Format.Alignment = ParagraphAlignment.Right;
            table.AddColumn(Unit.FromCentimeter(1.5)).Format.Alignment = ParagraphAlignment.Right;

            string imgIconPath;
            string resultString = string.Empty;
            // Each known result type chooses a result text and an icon path. When the label's text
            // after its last underscore equals Resources.Recertified, the text gets "-" plus that
            // word. An unknown type leaves the text empty and the icon path an empty string.
            switch (TestResult.ResultType)
            {
                case ResultType.Pass:
                    {
                        if (TestResult.Label.Split('_').Last() == Resources.Recertified)
                            resultString = Resources.Pass + "-" + Resources.Recertified;
                        else
                            resultString = Resources.Pass;
                        imgIconPath = @"pack://application:,,,/Twilight.Infrastructure;component/Resources/pass.png";
                    }
                    break;
                case ResultType.MarginalPass:
                    {
                        if (TestResult.Label.Split('_').Last() == Resources.Recertified)
                            resultString = Resources.StarPass + "-" + Resources.Recertified;
                        else
                            resultString = Resources.StarPass;
                        imgIconPath = @"pack://application:,,,/Twilight.Infrastructure;component/Resources/star_pass.png";
                    }
                    break;
                case ResultType.Fail:
                    {
                        if (TestResult.Label.Split('_').Last() == Resources.Recertified)
                            resultString = Resources.Fail + "-" + Resources.Recertified;
                        else
                            resultString = Resources.Fail;
                        imgIconPath = @"pack://application:,,,/Twilight.Infrastructure;component/Resources/fail.png";
                    }
                    break;
                case ResultType.MarginalFail:
                    {
                        if (TestResult.Label.Split('_').Last() == Resources.Recertified)
                            resultString = Resources.StarFail + "-" + Resources.Recertified;
                        else
                            resultString = Resources.StarFail;
                        imgIconPath = @"pack://application:,,,/Twilight.Infrastructure;component/Resources/star_fail.png";
                    }
                    break;
                case ResultType.Info:
                    {
                        if (TestResult.Label.Split('_').Last() == Resources.Recertified)
                            resultString = Resources.Info + "-" + Resources.Recertified;
                        else
                            resultString = Resources.Info;
                        imgIconPath = @"pack://application:,,,/Twilight.Infrastructure;component/Resources/info.png";
                    }
                    break;
                default:
                    imgIconPath = "";
                    break;
            }

            var row = table.AddRow();
            // Uses the configured logo file at 1.7 cm high with its aspect ratio kept when the
            // path is set and the file exists. Otherwise it copies the built-in logo from its pack
            // URI to a temp file through the image converter.
            if (string.IsNullOrEmpty(_appSetting.CompanyLogo))
            {
                row.Cells[0].AddParagraph().AddImage(ImageSource.FromFile(_image.GetTempFileFromURI(@"pack://application:,,,/Twilight.Infrastructure;component/Resources/aemlogo.png")));
            }
            else
            {
                if (File.Exists(_appSetting.CompanyLogo))
                {
                    var image = row.Cells[0].AddParagraph().AddImage(ImageSource.FromFile(_appSetting.CompanyLogo));
                    image.Height = Unit.FromCentimeter(1.7);
                    image.LockAspectRatio = true;
                }
                else
                {
                    row.Cells[0].AddParagraph().AddImage(ImageSource.FromFile(_image.GetTempFileFromURI(@"pack://application:,,,/Twilight.Infrastructure;component/Resources/aemlogo.png")));
                }
            }
            row.Cells[0].Style = "Normal";

            row.Cells[1].AddParagraph(TestResult.Label);
            row.Cells[1].Style = "Title";

            // The icon and the result text go into the same cell as two paragraphs; the second
            // style assignment replaces the first, so the cell ends up CenterBold.
            row.Cells[3].AddParagraph().AddImage(ImageSource.FromFile(_image.GetTempFileFromURI(imgIconPath)));
            row.Cells[3].Style = "CenterNormal";
            row.Cells[3].AddParagraph(resultString);
            row.Cells[3].Style = "CenterBold";
        }

        /// <summary>
        /// Columns alternate 3 cm label and 7 cm value, giving two label/value pairs per row.
        /// </summary>
        protected void SetCommonTable(Document document)
        {
            _commonTable = document.LastSection.AddTable();
            _commonTable.AddColumn(Unit.FromCentimeter(3.0d)).Format.Alignment = ParagraphAlignment.Center;
            _commonTable.AddColumn(Unit.FromCentimeter(7.0d)).Format.Alignment = ParagraphAlignment.Center;
            _commonTable.AddColumn(Unit.FromCentimeter(3.0d)).Format.Alignment = ParagraphAlignment.Center;
            _commonTable.AddColumn(Unit.FromCentimeter(7.0d)).Format.Alignment = ParagraphAlignment.Center;
        }

        /// <summary>
        /// Prefixes each value with ": " so it reads as a continuation of its bold label.
        /// </summary>
        protected void InsertCommonTable(string typeLeft, string valueLeft, string typeRight, string valueRight)
        {
            var row = _commonTable.AddRow();
            row.Cells[0].AddParagraph(typeLeft);
            row.Cells[0].Style = "Bold";

            row.Cells[1].AddParagraph(": " + valueLeft);
            row.Cells[1].Style = "Normal";

            row.Cells[2].AddParagraph(typeRight);
            row.Cells[2].Style = "Bold";

            row.Cells[3].AddParagraph(": " + valueRight);
            row.Cells[3].Style = "Normal";
        }

        /// <summary>
        /// Same row layout, except the left value is prefixed with a space instead of ": ".
        /// </summary>
        protected void InsertCommonTableForRight(string typeLeft, string valueLeft, string typeRight, string valueRight)
        {
            var row = _commonTable.AddRow();
            row.Cells[0].AddParagraph(typeLeft);
            row.Cells[0].Style = "Bold";

            row.Cells[1].AddParagraph(" " + valueLeft);
            row.Cells[1].Style = "Normal";

            row.Cells[2].AddParagraph(typeRight);
            row.Cells[2].Style = "Bold";

            row.Cells[3].AddParagraph(": " + valueRight);
            row.Cells[3].Style = "Normal";
        }
    }
}
