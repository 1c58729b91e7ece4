/*
 * Prism event; each publish passes its ReportSaveArgs to the subscribers.
 */
using Prism.Events;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Events
{
    public class SaveSummaryPDFReportEvent : PubSubEvent<ReportSaveArgs> { }
}
