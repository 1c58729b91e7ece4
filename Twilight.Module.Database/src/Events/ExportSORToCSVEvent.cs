/*
 * Declares two Prism publish-subscribe event types, each carrying one string payload to
 * subscribers.
 */
using Prism.Events;

namespace Twilight.Module.Database.Events
{
    public class ExportSORToCSVEvent : PubSubEvent<string> { }

    public class ExportToSOREvent : PubSubEvent<string> { }
}
