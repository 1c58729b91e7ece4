/*
 * Turns report requests that arrive as Prism events into PDF and CSV files. The constructor
 * subscribes one handler per event. Each handler resolves a report service from the Unity
 * container, resolves or creates page objects for the test results and adds them to the service.
 * It then writes the file, passes the destination to Process.Start and publishes
 * HideLoadingDialogEvent, and batch handlers publish UpdateLoadingDialogEvent along the way. The
 * three SaveToPDF overloads share one mapping from TestType to page class and differ only in where
 * the rendered pages go: a named file or an open PdfDocument.
 */
using System.Collections.Generic;
using Prism.Events;
using Twilight.Module.Core.Events;
using Twilight.Module.Report.Services;
using Twilight.Module.Core.Models;
using System.IO;
using System.Diagnostics;
using Twilight.Infrastructure.Events;
using Unity;
using Twilight.Module.Report.Documents;
using System;
using PdfSharpCore.Pdf.IO;
using PdfSharpCore.Pdf;
using System.Linq;
using Twilight.Infrastructure.Models;
using Twilight.Infrastructure.Extensions;
using GALRILOR.TestPro.DatabaseManagement.SOR;

namespace Twilight.Module.Report.Controllers
{
    public partial class ReportController : IReportController
    {
        /// <summary>
        /// Aggregator that the constructor subscribes to, and on which the handlers publish
        /// progress and hide-dialog events.
        /// </summary>
        readonly IEventAggregator _event;
        /// <summary>
        /// Source of every report service and page object. ReportModule registers the services
        /// without a lifetime, so each Resolve returns a new instance with an empty page list.
        /// </summary>
        readonly IUnityContainer _container;

        /// <summary>
        /// Only subscribes; nothing is generated until an event is published. Every subscription
        /// passes true for keepSubscriberReferenceAlive, so the aggregator holds the handlers
        /// strongly and they keep working after the instance resolved in ReportModule.OnInitialized
        /// goes out of scope.
        /// </summary>
        public ReportController(IEventAggregator @event, IUnityContainer container)
        {
            _event = @event;
            _container = container;

            // Runs on the UI thread and writes a single report to a temporary file rather than to
            // a place the user chose.
            _event.GetEvent<OpenPDFReportEvent>().Subscribe((testResults) => {
                //create a temp file name
                var filename = Path.GetTempFileName();
                // A fresh service for each request, so pages from an earlier request cannot reach
                // this one.
                var pdfReport = _container.Resolve<IPDFReportService>();
                // Path.GetTempFileName has already created an empty .tmp file. It is renamed to
                // .pdf and the variable is pointed at the new name, so the report is written to a
                // path ending in .pdf and the .tmp name no longer exists.
                File.Move(filename, Path.ChangeExtension(filename, "pdf"));
                filename = Path.ChangeExtension(filename, "pdf");
                SaveToPDF(pdfReport, testResults, filename);
                // Started only after SaveToPDF has returned, so the file is complete by then.
                Process.Start(filename);

                _event.GetEvent<HideLoadingDialogEvent>().Publish();
            }, ThreadOption.UIThread, true);

            // Writes one PDF per result into the Destination folder.
            _event.GetEvent<SavePDFReportEvent>().Subscribe(saveArgs => {
                var count = saveArgs.Content.Count;
                // Progress starts at 1 and is post-incremented, so the first update reports 1 of
                // count and the last reports count of count.
                var progress = 1;
                foreach(var result in saveArgs.Content)
                {
                    // Resolved inside the loop so each file holds only its own result's page.
                    var pdfReport = _container.Resolve<IPDFReportService>();
                    var time = result.TestTime;
                    // Builds a ddMMyyyyHHmm stamp: day 5, month 3, hour 9 and minute 7 give 0503,
                    // then the year as written, then 0907.
                    var timeStr = time.Day.ToString("00") + time.Month.ToString("00") + time.Year.ToString() + time.Hour.ToString("00")
                            + time.Minute.ToString("00");
                    // '/' and '|' in the label become '_', so the label A/B|C yields A_B_C_
                    // followed by the stamp and .pdf. Two results with the same label in the same
                    // minute get the same name, and the later one replaces the earlier.
                    var filename = Path.Combine(saveArgs.Destination, $"{result.Label.Replace('/', '_').Replace('|', '_')}_{timeStr}.pdf");

                    SaveToPDF(pdfReport, result, filename);

                    _event.GetEvent<UpdateLoadingDialogEvent>().Publish(new ProgressContent { Progress = progress++, MaxValue = count });
                }

                // open La saving folder
                Process.Start(saveArgs.Destination);

                _event.GetEvent<HideLoadingDialogEvent>().Publish();

            }, true);

            // Merges a summary and every result into the single PDF at Destination.
            _event.GetEvent<SaveSinglePDFReportEvent>().Subscribe(saveArgs => {
                // Progress is reported against twice the number of results, starting from 0.
                var count = saveArgs.Content.Count * 2;
                var progress = 0;
                // Temporary file that receives the rendered summary before its pages are copied
                // across.
                var filename = TempPath.GetTempFileName();
                var pdfReport = _container.Resolve<IPDFReportService>();

                // PDFsharp will not save a document with no pages. A blank placeholder page is
                // therefore added, the file is written to Destination and then reopened in Modify
                // mode, after which outPdf.FullPath names Destination for the final save.
                PdfSharpCore.Pdf.PdfDocument outPdf = new PdfSharpCore.Pdf.PdfDocument();
                outPdf.AddPage();
                outPdf.Save(saveArgs.Destination);
                outPdf = PdfSharpCore.Pdf.IO.PdfReader.Open(saveArgs.Destination, PdfDocumentOpenMode.Modify);

                // The summary is rendered on its own through the string overload of
                // GenerateAndSave and then imported; Import mode is what allows its pages to be
                // added to another document.
                var summary = _container.Resolve<SummaryReport>();
                summary.TestResults = saveArgs.Content;
                pdfReport.InsertPage(summary);
                pdfReport.GenerateAndSave(filename);
                PdfDocument input = PdfSharpCore.Pdf.IO.PdfReader.Open(filename, PdfDocumentOpenMode.Import);
                CopyPages(input, outPdf);
                input.Close();
                input.Dispose();

                // Splits the results into lists of at most 100 by integer-dividing each index by
                // 100. For example, 250 results give groups of 100, 100 and 50, kept in the
                // original order.
                var testResultGroups = saveArgs.Content.Select((Value, Index) =>  new { Value, Index })
                                                        .GroupBy(p => p.Index / 100)
                                                        .Select(g => g.Select(p => p.Value).ToList());
                foreach(var testResults in testResultGroups)
                {
                    // A new service for each group, so each rendering holds only that group's
                    // pages; the PdfDocument overload of SaveToPDF appends them to outPdf.
                    pdfReport = _container.Resolve<IPDFReportService>();
                    SaveToPDF(pdfReport, testResults, outPdf);
                    progress += testResults.Count;
                    _event.GetEvent<UpdateLoadingDialogEvent>().Publish(new ProgressContent { Progress = progress, MaxValue = count });
                }

                //remove the placeholder first page
                outPdf.Pages.RemoveAt(0);
                // The placeholder is still at index 0 because the summary and every group were
                // appended after it.
                outPdf.Save(outPdf.FullPath);

                // open La saving folder
                Process.Start(saveArgs.Destination);

                _event.GetEvent<HideLoadingDialogEvent>().Publish();
            }, true);

            // Writes only the summary page for all results straight to Destination, with no
            // progress updates.
            _event.GetEvent<SaveSummaryPDFReportEvent>().Subscribe(saveArgs => {
                var pdfReport = _container.Resolve<IPDFReportService>();
                var summary = _container.Resolve<SummaryReport>();
                summary.TestResults = saveArgs.Content;
                pdfReport.InsertPage(summary);
                pdfReport.GenerateAndSave(saveArgs.Destination);
                // open La saving folder
                Process.Start(saveArgs.Destination);
                _event.GetEvent<HideLoadingDialogEvent>().Publish();
            }, true);

            // Writes a CSV of plot data for each copper certifier result, named by its UUID, in
            // Destination. Results of other types are skipped but still advance progress, so the
            // bar reaches count either way.
            _event.GetEvent<SavePlotCSVReportEvent>().Subscribe(saveArgs => {
                var count = saveArgs.Content.Count;
                var progress = 1;
                foreach (var result in saveArgs.Content)
                {
                    if(result.TestType == Core.Models.TestType.CopperCertifier)
                    { 
                        var csvService = _container.Resolve<ICSVReportService>();
                        var filename = Path.Combine(saveArgs.Destination, $"{result.UUID}.csv");

                        // The plot page is created directly rather than through the container and
                        // carries only the copper part of the result.
                        var plots = new CuPlotsReport
                        {
                            CuTestResult = result.CuTestResult
                        };
                        csvService.InsertPage(plots);
                        csvService.GenerateAndSave(filename);
                    }

                    _event.GetEvent<UpdateLoadingDialogEvent>().Publish(new ProgressContent { Progress = progress++, MaxValue = count });
                }

                // open La saving folder
                Process.Start(saveArgs.Destination);

                _event.GetEvent<HideLoadingDialogEvent>().Publish();
            }, true);

            // Same flow as the plot export, but with the detail page resolved from the container;
            // it uses the same UUID.csv file name as the plot export.
            _event.GetEvent<SaveDetailCSVReportEvent>().Subscribe(saveArgs => {
                var count = saveArgs.Content.Count;
                var progress = 1;
                foreach (var result in saveArgs.Content)
                {
                    if (result.TestType == Core.Models.TestType.CopperCertifier)
                    {
                        var csvService = _container.Resolve<ICSVReportService>();
                        var filename = Path.Combine(saveArgs.Destination, $"{result.UUID}.csv");
                        var csvReport = _container.Resolve<CuCSVReport>();
                        csvReport.CuTestResult = result.CuTestResult;
                        csvService.InsertPage(csvReport);
                        csvService.GenerateAndSave(filename);
                    }
                    _event.GetEvent<UpdateLoadingDialogEvent>().Publish(new ProgressContent { Progress = progress++, MaxValue = count });
                }

                // open La saving folder
                Process.Start(saveArgs.Destination);

                _event.GetEvent<HideLoadingDialogEvent>().Publish();
            }, true);

            // Writes all summary rows into one CSV file at Destination.
            _event.GetEvent<SaveSummaryCSVReportEvent>().Subscribe(saveArgs => {
                var count = saveArgs.Content.Count;
                var progress = 1;

                var csvService = _container.Resolve<ICSVReportService>();
                // These static flags are shared by every instance of each page type and are set to
                // true before any page is added to this service.
                CuSummaryCSVReport.FirstShowHeader = true;
                FxSummaryCSVReport.FirstShowHeader = true;

                // The two passes put every copper row before every fiber row, whatever the input
                // order. Only these two types advance progress, so if other types are present the
                // final value stays below count.
                foreach (var result in saveArgs.Content)
                {
                    if (result.TestType == Core.Models.TestType.CopperCertifier)
                    {
                        var csvReport = _container.Resolve<CuSummaryCSVReport>();
                        csvReport.TestResult = result;
                        csvService.InsertPage(csvReport);
                        _event.GetEvent<UpdateLoadingDialogEvent>().Publish(new ProgressContent { Progress = progress++, MaxValue = count });
                    }
                }

                foreach (var result in saveArgs.Content)
                {
                    if (result.TestType == Core.Models.TestType.FiberCertifier)
                    {
                        var csvReport = _container.Resolve<FxSummaryCSVReport>();
                        csvReport.TestResult = result;
                        csvService.InsertPage(csvReport);
                        _event.GetEvent<UpdateLoadingDialogEvent>().Publish(new ProgressContent { Progress = progress++, MaxValue = count });
                    }
                }

                // The file is written only here, with the pages in insertion order.
                csvService.GenerateAndSave(saveArgs.Destination);

                // open La saving folder
                Process.Start(saveArgs.Destination);

                _event.GetEvent<HideLoadingDialogEvent>().Publish();
            }, true);

            // Content is a single result here and is written as one page.
            _event.GetEvent<SaveSORCSVReportEvent>().Subscribe((saveArgs)=> {
                var csvService = _container.Resolve<ICSVReportService>();
                SORCSVReport.FirstShowHeader = true;

                var csvReport = _container.Resolve<SORCSVReport>();
                csvReport.TestResult = saveArgs.Content;
                csvService.InsertPage(csvReport);

                csvService.GenerateAndSave(saveArgs.Destination);

                // open La saving folder
                Process.Start(saveArgs.Destination);

                _event.GetEvent<HideLoadingDialogEvent>().Publish();
            }, true);
        }

        /// <summary>
        /// Appends every page of from to to, in order. from must be opened in Import mode, as it is
        /// at its only caller.
        /// </summary>
        private void CopyPages(PdfDocument from, PdfDocument to)
        {
            for (int i = 0; i < from.PageCount; i++)
            {
                to.AddPage(from.Pages[i]);
            }
        }

        /// <summary>
        /// Adds one page per result, chosen by TestType, to pdfReport and renders them all into the
        /// file at tempfile. A result whose type has no case adds no page. The other two overloads
        /// repeat this mapping, so a new TestType needs a case in all three.
        /// </summary>
        void SaveToPDF(IPDFReportService pdfReport, List<TestResult> testResults, string tempfile)
        {
            foreach (var result in testResults)
            {
                // Each page object is a fresh instance from the container and keeps its own
                // TestResult.
                switch (result.TestType)
                {
                    case TestType.NBaseT:
                        var aqReport = _container.Resolve<AQReport>();
                        aqReport.TestResult = result;
                        pdfReport.InsertPage(aqReport);
                        break;
                    case TestType.BaseT:
                        var mvReport = _container.Resolve<MVReport>();
                        mvReport.TestResult = result;
                        pdfReport.InsertPage(mvReport);
                        break;
                    case TestType.CopperCertifier:
                        var cuReport = _container.Resolve<CuReport>();
                        cuReport.TestResult = result;
                        pdfReport.InsertPage(cuReport);
                        break;
                    case TestType.FiberCertifier:
                        var fxReport = _container.Resolve<FxReport>();
                        fxReport.TestResult = result;
                        pdfReport.InsertPage(fxReport);
                        break;
                    case TestType.NetworkTestCertifier:
                        var nwReport = _container.Resolve<NWReport>();
                        nwReport.TestResult = result;
                        pdfReport.InsertPage(nwReport);
                        break;
                    case TestType.OTDR:
                        var otdrReport = _container.Resolve<OTDRReport>();
                        otdrReport.TestResult = result;
                        pdfReport.InsertPage(otdrReport);
                        break;
                    default:
                        break;
                }
            }

            pdfReport.GenerateAndSave(tempfile);
        }

        /// <summary>
        /// Same mapping as the list-to-file overload, but the rendered pages are appended to outPdf
        /// instead of being written to a named file.
        /// </summary>
        void SaveToPDF(IPDFReportService pdfReport, List<TestResult> testResults, PdfDocument outPdf)
        {
            foreach (var result in testResults)
            {
                switch (result.TestType)
                {
                    case TestType.NBaseT:
                        var aqReport = _container.Resolve<AQReport>();
                        aqReport.TestResult = result;
                        pdfReport.InsertPage(aqReport);
                        break;
                    case TestType.BaseT:
                        var mvReport = _container.Resolve<MVReport>();
                        mvReport.TestResult = result;
                        pdfReport.InsertPage(mvReport);
                        break;
                    case TestType.CopperCertifier:
                        var cuReport = _container.Resolve<CuReport>();
                        cuReport.TestResult = result;
                        pdfReport.InsertPage(cuReport);
                        break;
                    case TestType.FiberCertifier:
                        var fxReport = _container.Resolve<FxReport>();
                        fxReport.TestResult = result;
                        pdfReport.InsertPage(fxReport);
                        break;
                    case TestType.NetworkTestCertifier:
                        var nwReport = _container.Resolve<NWReport>();
                        nwReport.TestResult = result;
                        pdfReport.InsertPage(nwReport);
                        break;
                    case TestType.OTDR:
                        var otdrReport = _container.Resolve<OTDRReport>();
                        otdrReport.TestResult = result;
                        pdfReport.InsertPage(otdrReport);
                        break;
                    default:
                        break;
                }
            }

            pdfReport.GenerateAndSave(outPdf);
        }

        /// <summary>
        /// Single-result form used by the open handler and the per-file save handler; it adds at
        /// most one page and then writes to filename.
        /// </summary>
        void SaveToPDF(IPDFReportService pdfReport, TestResult testResult, string filename)
        {
            switch (testResult.TestType)
            {
                case TestType.NBaseT:
                    var aqReport = _container.Resolve<AQReport>();
                    aqReport.TestResult = testResult;
                    pdfReport.InsertPage(aqReport);
                    break;
                case TestType.BaseT:
                    var mvReport = _container.Resolve<MVReport>();
                    mvReport.TestResult = testResult;
                    pdfReport.InsertPage(mvReport);
                    break;
                case TestType.CopperCertifier:
                    var cuReport = _container.Resolve<CuReport>();
                    cuReport.TestResult = testResult;
                    pdfReport.InsertPage(cuReport);
                    break;
                case TestType.FiberCertifier:
                    var fxReport = _container.Resolve<FxReport>();
                    fxReport.TestResult = testResult;
                    pdfReport.InsertPage(fxReport);
                    break;
                case TestType.NetworkTestCertifier:
                    var nwReport = _container.Resolve<NWReport>();
                    nwReport.TestResult = testResult;
                    pdfReport.InsertPage(nwReport);
                    break;
                case TestType.OTDR:
                    var otdrReport = _container.Resolve<OTDRReport>();
                    otdrReport.TestResult = testResult;
                    pdfReport.InsertPage(otdrReport);
                    break;
                default:
                    break;
            }
            pdfReport.GenerateAndSave(filename);
        }


    }
}
