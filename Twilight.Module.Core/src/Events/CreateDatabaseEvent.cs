/*
 * Prism event with no payload; publishing it only notifies subscribers that it fired.
 */
using Prism.Events;

namespace Twilight.Module.Core.Events
{
    public class CreateDatabaseEvent : PubSubEvent { }
}
