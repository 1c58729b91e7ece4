/*
 * Contract for a page that writes its content through a StreamWriter and returns an ICSVPage.
 */
using System.IO;

namespace Twilight.Module.Report.Documents
{
    public interface ICSVPage
    {
        ICSVPage CreateContent(StreamWriter document);
    }
}
