/*
 * Prism event that delivers a ReportSaveArgs value to each subscriber.
 */
using Prism.Events;

namespace Twilight.Module.Core.Events
{
    public class SaveDetailCSVReportEvent: PubSubEvent<ReportSaveArgs> { }
}
