/*
 * Prism pub-sub event without data; handlers run on each publish with no arguments.
 */
using Prism.Events;

namespace Twilight.Module.Core.Events
{
    public class ImportTestResultEvent : PubSubEvent { }
}
