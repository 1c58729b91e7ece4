/*
 * Prism pub-sub event whose payload is a single ReportSaveArgs.
 */
using Prism.Events;

namespace Twilight.Module.Core.Events
{
    public class SavePlotCSVReportEvent : PubSubEvent<ReportSaveArgs> { }
}
