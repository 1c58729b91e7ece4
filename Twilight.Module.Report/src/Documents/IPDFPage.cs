/*
 * Contract for a page that adds content to a MigraDocCore Document and returns an IPDFPage.
 */
using MigraDocCore.DocumentObjectModel;

namespace Twilight.Module.Report.Documents
{
    public interface IPDFPage
    {
        IPDFPage CreateContent(Document document);
    }
}
