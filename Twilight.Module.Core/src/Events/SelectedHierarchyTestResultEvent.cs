/*
 * Prism event passing a list of TestResult objects to subscribers.
 */
using Prism.Events;
using System.Collections.Generic;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Events
{
    public class SelectedHierarchyTestResultEvent : PubSubEvent<List<TestResult>> { }
}
