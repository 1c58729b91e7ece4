/*
 * Prism event with a ReportSaveArgs payload for its subscribers.
 */
using Prism.Events;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Events
{
    public class SaveSinglePDFReportEvent : PubSubEvent<ReportSaveArgs> { }
}
