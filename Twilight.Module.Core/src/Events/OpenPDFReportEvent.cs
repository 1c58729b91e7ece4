/*
 * Prism event whose publishers hand subscribers a list of TestResult objects.
 */
using Prism.Events;
using System.Collections.Generic;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Events
{
    public class OpenPDFReportEvent : PubSubEvent<List<TestResult>>
    {
    }
}
