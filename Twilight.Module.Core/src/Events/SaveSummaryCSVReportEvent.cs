/*
 * Prism event delivering one ReportSaveArgs argument to handlers on publish.
 */
using Prism.Events;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Events
{
    public class SaveSummaryCSVReportEvent : PubSubEvent<ReportSaveArgs> { }
}
