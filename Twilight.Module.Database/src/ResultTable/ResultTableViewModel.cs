/*
 * Fills the result table from the results the hierarchy tree publishes, fetching each result in
 * full and turning it into a summary row with type-specific limit, length and worst margins. It
 * also runs the ribbon's jobs on whichever rows the view currently reports as selected. All work
 * enters through event subscriptions set up in the constructor, and SelectedTestResults is rebuilt
 * from SelectedSummaryTestResults on every read, so each handler sees the selection as it is when
 * it fires. Jobs that change the database (delete, recertify) end by asking the tree to refresh,
 * which publishes the selected node's results again and so replaces both the rows and the
 * selection. Report jobs show the loading dialog, then hand the selection and a destination on as
 * save events.
 */
using GALRILOR.TestPro.DatabaseManagement.SOR;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using SQLiteNetExtensions.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Twilight.Infrastructure.Events;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Models;
using Twilight.Module.Core;
using Twilight.Module.Core.AutoHierarchy;
using Twilight.Module.Core.Database;
using Twilight.Module.Core.Events;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Core.Recertification;
using Twilight.Module.Database.Events;
using Twilight.Module.Database.Models;

namespace Twilight.Module.Database.ResultTable
{
    /// <summary>
    /// The rows of the result table and the results selected in it. The ribbon's jobs on "the
    /// selected results" (print, delete, copy, recertify, auto hierarchy, export) are received
    /// here and run on SelectedTestResults.
    /// </summary>
    public class ResultTableViewModel : BindableBase
    {
        private readonly IEventAggregator _event;
        private readonly IDatabaseService _database;
        private readonly IRecertificationService _recertification;
        private readonly IAutoHierarchyService _autoHierarchy;
        /// <summary>
        /// Starts empty so the grid has something to bind before the tree publishes; the hierarchy
        /// subscription replaces it rather than adding to it.
        /// </summary>
        private ObservableCollection<SummaryTestResult> _summaryTestResults = new ObservableCollection<SummaryTestResult>();
        /// <summary>
        /// An empty list means nothing is selected: the loops in the jobs then run zero times, and
        /// a print publishes an empty Content list.
        /// </summary>
        private List<SummaryTestResult> _selectedSummaryTestResults = new List<SummaryTestResult>();

        public ResultTableViewModel(IEventAggregator @event, IDatabaseService database, IRecertificationService recertification, IAutoHierarchyService autoHierarchy)
        {
            _event = @event;
            _database = database;
            _recertification = recertification;
            _autoHierarchy = autoHierarchy;

            // A new collection replaces the old one, so the grid never sees a collection change
            // from the publisher's thread.
            _event.GetEvent<SelectedHierarchyTestResultEvent>().Subscribe(testResults =>
            {
                // CreateSummaryTestResult fetches each result in full before building its row, so
                // filling the table costs one fetch per result. The selection is reset because it
                // pointed at rows of the collection just replaced.
                SummaryTestResults = new ObservableCollection<SummaryTestResult>(testResults.Select(CreateSummaryTestResult));
                SelectedSummaryTestResults = new List<SummaryTestResult>();
            });

            // Reports run off the UI thread, so the loading dialog can show the report's progress.
            _event.GetEvent<PrintSelectedMultiPDFEvent>().Subscribe(Print<SavePDFReportEvent>, ThreadOption.BackgroundThread);
            // Each print event carries only a destination path; Print<TEvent> pairs it with the
            // current selection and republishes it as the matching save event, so a summary CSV
            // request becomes SaveSummaryCSVReportEvent.
            _event.GetEvent<PrintSelectedPDFEvent>().Subscribe(Print<SaveSinglePDFReportEvent>, ThreadOption.BackgroundThread);
            _event.GetEvent<PrintSelectedSummaryPDFEvent>().Subscribe(Print<SaveSummaryPDFReportEvent>, ThreadOption.BackgroundThread);
            _event.GetEvent<PrintSelectedPlotCSVEvent>().Subscribe(Print<SavePlotCSVReportEvent>, ThreadOption.BackgroundThread);
            _event.GetEvent<PrintSelectedDetailCSVEvent>().Subscribe(Print<SaveDetailCSVReportEvent>, ThreadOption.BackgroundThread);
            _event.GetEvent<PrintSelectedSummaryCSVEvent>().Subscribe(Print<SaveSummaryCSVReportEvent>, ThreadOption.BackgroundThread);

            // RefreshTree runs once after the loop, so the tree and table reload a single time
            // however many results are deleted.
            _event.GetEvent<DeleteTestResultsEvent>().Subscribe(() =>
            {
                // The results were fetched in full when the table was filled, so the recursive
                // delete also removes their related rows.
                foreach (var testResult in SelectedTestResults)
                    _database.Database.Delete(testResult, true);
                RefreshTree();
            });

            // Only each result's Id and UUID go on the clipboard, with the database file name, so
            // the clipboard holds references into that file rather than the results' data.
            _event.GetEvent<CopyTestResultsEvent>().Subscribe(() =>
            {
                // Paste reads this format back; WinForms' clipboard shares it with WPF's.
                System.Windows.Forms.Clipboard.SetData(TransferTestResult.FORMAT, new TransferTestResult
                {
                    DBSource = _database.Filename,
                    TestResults = SelectedTestResults.Select(testResult => new transTestResultInfo { Id = testResult.Id, UUID = testResult.UUID }).ToList()
                });
            });

            _event.GetEvent<RecertifyTestResultsEvent>().Subscribe(recertification =>
            {
                // Results of other types in the selection are passed over; with three copper
                // results and one OTDR result selected, the loop runs three times.
                foreach (var testResult in SelectedTestResults.Where(testResult => testResult.TestType == TestType.CopperCertifier))
                {
                    if (recertification.IsLimit)
                    {
                        // The limit provider is shared through the service, so InitLimit must run
                        // for each result, with that result's own sweep frequencies, before
                        // RecertifyTestResult grades it. A result with fewer points than NoPoints
                        // (15 against 20, say) hits continue, which also skips the NVP step, the
                        // label suffix and the save.
                        _recertification.Limit = recertification.SelectedLimit;
                        // A result with too few sweep points is left as it is.
                        if (testResult.CuTestResult.TotalSweepFreqPts < _recertification.Limit.NoPoints)
                            continue;
                        _recertification.Limit.InitLimit(testResult.CuTestResult.SweepFreq.ToArray());
                        _recertification.RecertifyTestResult(testResult);
                    }
                    // NVP runs independently of the limit branch, so with only IsNVP set only the
                    // lengths change. Whichever options are set, the label check and the save
                    // below still run; a label "A102" gets "_" plus the Recertified text, and a
                    // second run finds that text as the last underscore-separated part and adds
                    // nothing.
                    if (recertification.IsNVP)
                        _recertification.RecertifyNVP(recertification.NVP, testResult);

                    // The reports mark a result whose label ends in "_Recertified".
                    if (testResult.Label.Split('_').Last() != Resources.Recertified)
                        testResult.Label += "_" + Resources.Recertified;
                    // Each result is saved in its own transaction, so results saved earlier in the
                    // loop stay saved if a later save fails.
                    SaveCuTestResult(testResult);
                }
                // The refresh reloads the rows from the database, so the recertified values and
                // labels appear and the current selection is cleared.
                RefreshTree();
            });

            _event.GetEvent<AutoHierarchyEvent>().Subscribe(hierarchies =>
            {
                // Read once into a local, because every read of SelectedTestResults builds a new
                // list; the service and the published event get the same list.
                var testResults = SelectedTestResults;
                _autoHierarchy.AutoHierarchy(hierarchies, testResults);
                // The tree rebuilds itself from the database on this event, new nodes included.
                _event.GetEvent<ImportedTestResultsEvent>().Publish(testResults);
            });

            _event.GetEvent<ExportToSOREvent>().Subscribe(filename =>
            {
                // Only the first OTDR result in the selection is exported and the rest are
                // ignored; with none selected, nothing is written. The last argument is true only
                // when the first wavelength trace has at least one value.
                var testResult = SelectedTestResults.FirstOrDefault(result => result.TestType == TestType.OTDR);
                if (testResult != null)
                    SORTestResult.ExportToSOR(filename, CreateTestResultImp(testResult), testResult.OTDRTestResult.Wavelength1TraceData.TraceDataValues.Count > 0);
            });

            // The CSV is written beside the .sor file, under the same name.
            _event.GetEvent<ExportSORToCSVEvent>().Subscribe(filename =>
            {
                // The CSV content comes from the .sor file named by the event, not from the
                // selection; "trace.sor" gives "trace.csv" in the same folder.
                _event.GetEvent<SaveSORCSVReportEvent>().Publish(new SaveArgs<SORTestResult>
                {
                    Content = new SORTestResult(filename),
                    Destination = Path.ChangeExtension(filename, "csv")
                });
            });
        }

        public ObservableCollection<SummaryTestResult> SummaryTestResults
        {
            get => _summaryTestResults;
            set => SetProperty(ref _summaryTestResults, value);
        }

        /// <summary>
        /// The view sets this whenever the grid's selection changes.
        /// </summary>
        public List<SummaryTestResult> SelectedSummaryTestResults
        {
            get => _selectedSummaryTestResults;
            set => SetProperty(ref _selectedSummaryTestResults, value);
        }

        /// <summary>
        /// A fresh list on each read, so a handler that keeps the list it read is unaffected by
        /// later selection changes.
        /// </summary>
        public List<TestResult> SelectedTestResults => SelectedSummaryTestResults.Select(summary => summary.TestResult).ToList();

        private DelegateCommand _openResultCommand;
        public DelegateCommand OpenResultCommand =>
            _openResultCommand ?? (_openResultCommand = new DelegateCommand(() =>
            {
                // Only the first entry of the view's selection list is opened, however many rows
                // are selected.
                if (SelectedSummaryTestResults.Count > 0)
                    _event.GetEvent<OpenResultPresenterEvent>().Publish(SelectedSummaryTestResults[0].TestResult);
            }));

        private DelegateCommand _openPDFCommand;
        public DelegateCommand OpenPDFCommand =>
            _openPDFCommand ?? (_openPDFCommand = new DelegateCommand(() =>
            {
                if (SelectedSummaryTestResults.Count > 0)
                {
                    // The loading dialog is requested before the report, so it is already showing
                    // when the report work begins.
                    _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                    _event.GetEvent<OpenPDFReportEvent>().Publish(SelectedTestResults);
                }
            }));

        /// <summary>
        /// Runs on a background thread for the print subscriptions, and reads the selection there;
        /// Content is the list built at that moment.
        /// </summary>
        private void Print<TEvent>(string destination) where TEvent : PubSubEvent<ReportSaveArgs>, new()
        {
            _event.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
            _event.GetEvent<TEvent>().Publish(new ReportSaveArgs { Content = SelectedTestResults, Destination = destination });
        }

        /// <summary>
        /// The tree recounts its nodes from the database, then hands the selected node's results
        /// back to this table.
        /// </summary>
        private void RefreshTree()
        {
            // The hierarchy is refreshed before the results, so the results request runs against
            // the refreshed tree and its selected node.
            _event.GetEvent<RefreshHierarchyEvent>().Publish();
            _event.GetEvent<RefreshTestResultsEvent>().Publish();
        }

        /// <summary>
        /// Writes back every row that recertification changes; UpdateWithChildren is not recursive.
        /// </summary>
        private void SaveCuTestResult(TestResult testResult)
        {
            var cuTestResult = testResult.CuTestResult;
            // The transaction writes the result and all its copper rows together or not at all.
            // Each Update writes one existing row, and UpdateAll writes every RF result in the
            // list.
            _database.Database.RunInTransaction(() =>
            {
                _database.Database.Update(testResult);
                _database.Database.Update(cuTestResult);
                _database.Database.Update(cuTestResult.CopperLimit);
                _database.Database.Update(cuTestResult.CopperCable);
                _database.Database.Update(cuTestResult.LengthResult);
                _database.Database.Update(cuTestResult.DCResistanceResult);
                _database.Database.UpdateAll(cuTestResult.RFResults);
            });
        }

        private SummaryTestResult CreateSummaryTestResult(TestResult testResult)
        {
            // Loads the related rows into this object in place; delete and recertify rely on this,
            // since they work on these same instances.
            _database.FetchFullTestResult(testResult);
            var summary = new SummaryTestResult
            {
                TestResult = testResult,
                Label = testResult.Label,
                Profile = testResult.Profile,
                Project = testResult.Project,
                Operator = testResult.Operator,
                ResultType = testResult.ResultType,
                Result = testResult.ResultType,
                TestTime = testResult.TestTime,
                TestTimeString = testResult.TestTime.ToString(),
            };

            switch (testResult.TestType)
            {
                case TestType.CopperCertifier:
                    var cu = testResult.CuTestResult;
                    // The null-conditional reads leave a column empty when the related row is
                    // missing.
                    summary.Limit = cu.CopperLimit?.Name;
                    summary.Length = cu.LengthResult?.OverallLength;
                    summary.WorstMargin1 = RFWorstMargin(cu, RFType.RL);
                    summary.WorstMargin2 = RFWorstMargin(cu, RFType.NEXT);
                    summary.WorstMargin3 = RFWorstMargin(cu, RFType.IL);
                    var delay = cu.DelayResult;
                    if (delay != null)
                    {
                        // Each margin is limit minus measured, so a negative value is over the
                        // limit. With Limit12 498 and Data12 450 the pair gives 48; the smallest
                        // of the four pairs is shown, such as "48.0 ns".
                        summary.WorstMarginDelay = new[] { delay.Limit12 - delay.Data12, delay.Limit36 - delay.Data36, delay.Limit45 - delay.Data45, delay.Limit78 - delay.Data78 }.Min().ToString("0.0") + " ns";
                        // With LimitDelaySkew 45 and skews 10, 30, 5, 20, the margins are 35, 15,
                        // 40, 25, shown as "15.0 ns".
                        summary.WorstMarginDelaySkew = new[] { delay.DelaySkew12, delay.DelaySkew36, delay.DelaySkew45, delay.DelaySkew78 }.Min(skew => delay.LimitDelaySkew - skew).ToString("0.0") + " ns";
                    }
                    var dc = cu.DCResistanceResult;
                    // Same rule for loop resistance: the smallest limit-minus-measured of the four
                    // pairs, in ohms.
                    if (dc != null)
                        summary.WorstMarginResistance = new[] { dc.LimitLR12 - dc.LR12, dc.LimitLR36 - dc.LR36, dc.LimitLR45 - dc.LR45, dc.LimitLR78 - dc.LR78 }.Min().ToString("0.0") + " Ohm";
                    break;
                case TestType.FiberCertifier:
                    // Fiber rows get a limit and length but no margins; OTDR rows get only a
                    // length, and other types only the common columns.
                    summary.Limit = testResult.FxTestResult.FiberLimit?.Name;
                    summary.Length = testResult.FxTestResult.Length;
                    break;
                case TestType.OTDR:
                    summary.Length = testResult.OTDRTestResult.Length;
                    break;
            }

            return summary;
        }

        /// <summary>
        /// The smallest worst margin of the RF results of this type, as "0.0 dB", or null without one.
        /// </summary>
        private static string RFWorstMargin(CuTestResult cuTestResult, RFType rfType)
        {
            // Missing RFResults count as no results. NEXT margins of 3.2, -0.5 and 1.1 give "-0.5
            // dB"; a type with no results gives null and an empty column.
            var margins = (cuTestResult.RFResults ?? new List<RFResult>()).Where(rfResult => rfResult.RFType == rfType).Select(rfResult => rfResult.WorstMargin).ToList();
            return margins.Count > 0 ? margins.Min().ToString("0.0") + " dB" : null;
        }

        /// <summary>
        /// The OTDR result in the form DatabaseManagement's SOR writer reads.
        /// </summary>
        private static TestResultImp CreateTestResultImp(TestResult testResult)
        {
            // Project becomes SiteName and HWVersion becomes HwRevisionNo. Both wavelengths are
            // converted, even when the second has no trace values.
            var otdr = testResult.OTDRTestResult;
            return new TestResultImp
            {
                UUID = testResult.UUID,
                Label = testResult.Label,
                SiteName = testResult.Project,
                TestTime = testResult.TestTime,
                Operator = testResult.Operator,
                ILocalDevice = new DeviceInformationImp
                {
                    DeviceType = testResult.LocalDeviceInfo.DeviceType,
                    SerialNo = testResult.LocalDeviceInfo.SerialNo,
                    SWVersion = testResult.LocalDeviceInfo.SWVersion,
                    HwRevisionNo = testResult.LocalDeviceInfo.HWVersion,
                    FactoryCalibrationDate = testResult.LocalDeviceInfo.CalibrationDate,
                },
                ILocalAdapter = new AdapterInformationImp
                {
                    Version = testResult.LocalProbeInfo.Version,
                    AdapterID = testResult.LocalProbeInfo.AdapterID,
                    SerialNo = testResult.LocalProbeInfo.SerialNo,
                    AdapterCount = testResult.LocalProbeInfo.ProbeCount,
                    CalibrationDate = testResult.LocalProbeInfo.CalDate,
                    HardwareVersion = testResult.LocalProbeInfo.HardwareVersion,
                },
                IOTDRTestResult = new OTDRResultImp
                {
                    ITraceData1 = CreateTraceDataImp(otdr.Wavelength1TraceData.StartPosition, otdr.Wavelength1TraceData.StopPosition, otdr.Wavelength1TraceData.StepSize, otdr.Wavelength1TraceData.StepDistance,
                        otdr.Wavelength1TraceData.PulseWidth, otdr.Wavelength1TraceData.Averaging, otdr.Wavelength1TraceData.RefractiveIdx, otdr.Wavelength1TraceData.LaunchCordLength, otdr.Wavelength1TraceData.TraceDataValues),
                    ITraceData2 = CreateTraceDataImp(otdr.Wavelength2TraceData.StartPosition, otdr.Wavelength2TraceData.StopPosition, otdr.Wavelength2TraceData.StepSize, otdr.Wavelength2TraceData.StepDistance,
                        otdr.Wavelength2TraceData.PulseWidth, otdr.Wavelength2TraceData.Averaging, otdr.Wavelength2TraceData.RefractiveIdx, otdr.Wavelength2TraceData.LaunchCordLength, otdr.Wavelength2TraceData.TraceDataValues),
                },
            };
        }

        private static OTDRTraceDataImp CreateTraceDataImp(uint startPosition, uint stopPosition, uint stepSize, double stepDistance, double pulseWidth,
            uint averaging, double refractiveIdx, uint launchCordLength, List<float> data)
        {
            // Each float trace value is widened to double, one per point, in the original order.
            var traceData = new OTDRTraceDataImp
            {
                StartPosition = startPosition,
                StopPosition = stopPosition,
                StepSize = stepSize,
                StepDistance = stepDistance,
                Averaging = averaging,
                RefractiveIdx = refractiveIdx,
                LaunchCordLength = launchCordLength,
                Data = data.Select(value => (double)value).ToArray(),
            };
            // The SOR writer reads the interface's PulseWidth, not the class's uint one.
            ((GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR.IOTDRTraceData)traceData).PulseWidth = pulseWidth;
            return traceData;
        }
    }
}
