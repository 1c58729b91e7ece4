/*
 * Prism event that hands subscribers a SaveArgs typed on SORTestResult.
 */
using GALRILOR.TestPro.DatabaseManagement.SOR;
using Prism.Events;
using Twilight.Infrastructure.Models;

namespace Twilight.Module.Core.Events
{
    public class SaveSORCSVReportEvent : PubSubEvent<SaveArgs<SORTestResult>>
    {
    }
}
