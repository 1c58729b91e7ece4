using Prism.Events;
using System.Collections.Generic;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Events
{
    /// <summary>
    /// The imported test results event is published when test results are imported from the file sys, ie.
    /// the parsers have run and test results are available to use.
    /// </summary>
    public class ImportedTestResultsEvent : PubSubEvent<List<TestResult>> { }
}
