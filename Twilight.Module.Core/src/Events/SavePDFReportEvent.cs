/*
 * Prism event; publishing it passes a ReportSaveArgs instance to handlers.
 */
using Prism.Events;

namespace Twilight.Module.Core.Events
{
    public class SavePDFReportEvent : PubSubEvent<ReportSaveArgs>
    {
    }
}
