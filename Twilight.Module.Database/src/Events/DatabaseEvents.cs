using System.Collections.Generic;
using Prism.Events;
using Twilight.Module.Core.Models;
using Twilight.Module.Database.Recertification;

namespace Twilight.Module.Database.Events
{
    /// <summary>
    /// The print events carry the destination the ribbon picked: a folder for the one-file-per-result
    /// reports (MultiPDF, PlotCSV, DetailCSV), a file for the others. The selected results go with it.
    /// </summary>
    public class PrintSelectedMultiPDFEvent : PubSubEvent<string> { }

    public class PrintSelectedPDFEvent : PubSubEvent<string> { }

    public class PrintSelectedSummaryPDFEvent : PubSubEvent<string> { }

    public class PrintSelectedPlotCSVEvent : PubSubEvent<string> { }

    public class PrintSelectedDetailCSVEvent : PubSubEvent<string> { }

    public class PrintSelectedSummaryCSVEvent : PubSubEvent<string> { }

    /// <summary>
    /// Carries the recertification dialog's choices: a new limit, a new NVP, or both.
    /// </summary>
    public class RecertifyTestResultsEvent : PubSubEvent<RecertificationViewModel> { }

    /// <summary>
    /// Carries the label segments of the label scheme dialog.
    /// </summary>
    public class AutoHierarchyEvent : PubSubEvent<List<LabelHierarchy>> { }
}
