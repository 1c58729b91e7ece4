/*
 * Signal-only Prism event: Publish takes no argument and handlers receive none.
 */
using Prism.Events;

namespace Twilight.Module.Core.Events
{
    public class DeleteTestResultsEvent : PubSubEvent { }
}
