/*
 * Holds IPDFPage contents through insert, remove and clear calls that each return the service, so
 * they can be chained. GenerateAndSave has two overloads, one taking a file name and one taking a
 * PdfDocument, and both return a bool. IsFontInstalled returns a bool from a font check.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using PdfSharpCore.Drawing;
using PdfSharpCore.Fonts;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

using Twilight.Module.Report.Documents;
using System.Windows;
using Twilight.Infrastructure.Extensions;

namespace Twilight.Module.Report.Services
{
    public interface IPDFReportService
    {
        IPDFReportService InsertPage(IPDFPage content);
        IPDFReportService RemovePage(IPDFPage content);
        IPDFReportService Clear();
        bool GenerateAndSave(string filename);
        bool GenerateAndSave(PdfDocument outPdf);
        bool IsFontInstalled();
    }
}
