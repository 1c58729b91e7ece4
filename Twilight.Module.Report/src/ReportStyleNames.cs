/*
 * Extends MigraDoc's StyleNames so that the built-in names and these custom ones are reached
 * through one class. PDFReportService.GenerateAndSave defines a style under every one of these
 * names except TOC.
 */
using MigraDocCore.DocumentObjectModel;

namespace Twilight.Module.Report
{
    public class ReportStyleNames : StyleNames
    {
        public const string TOC = "TOC";
        public const string CenterNormal = "CenterNormal";
        public const string RightNormal = "RightNormal";
        public const string Bold = "Bold";
        public const string CenterBold = "CenterBold";
        public const string Italic = "Italic";
        public const string Title = "Title";
        public const string Subtitle = "Subtitle";
        public const string GreenNormal = "GreenNormal";
        public const string RedNormal = "RedNormal";
        public const string GreenRightNormal = "GreenRightNormal";
        public const string RedRightNormal = "RedRightNormal";
        public const string GreenCenterNormal = "GreenCenterNormal";
        public const string RedCenterNormal = "RedCenterNormal";
    }
}
