/*
 * Prism event carrying nothing; subscribers only learn that a publish happened.
 */
using Prism.Events;

namespace Twilight.Module.Core.Events
{
    public class RefreshHierarchyEvent : PubSubEvent { }
}
