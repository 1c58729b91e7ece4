/*
 * Argument-less Prism event; subscribers are notified each time it is published.
 */
using Prism.Events;

namespace Twilight.Module.Core.Events
{
    public class OpenDatabaseEvent : PubSubEvent { }
}
