/*
 * Data-less Prism event used purely as a notification between publishers and subscribers.
 */
using Prism.Events;

namespace Twilight.Module.Core.Events
{
    public class RefreshTestResultsEvent : PubSubEvent { }
}
