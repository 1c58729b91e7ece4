/*
 * Prism event that passes one TransferTestResult from the publisher to its subscribers.
 */
using Prism.Events;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Events
{
    public class PasteTestResultsEvent : PubSubEvent<TransferTestResult>
    {
    }
}
