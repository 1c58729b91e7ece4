/*
 * Payload-free Prism event, published and subscribed through the event aggregator as a signal.
 */
using Prism.Events;

namespace Twilight.Module.Core.Events
{
    public class CopyTestResultsEvent : PubSubEvent { }
}
