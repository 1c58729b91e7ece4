/*
 * Builds the OTDR viewer's state in one pass: SetOTDRTestResult fills the summary fields, asks a
 * fresh OTDRTraceViewModel to load wavelength 1 and then 2, keeps those with points and then draws
 * the combined plot. Traces and RenderableSeries are replaced as whole collections rather than
 * edited, so bound views update through the property change notice. Setting OffSet later redraws
 * only the combined plot, from the traces already kept.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;
using SciChart.Charting.Model.ChartSeries;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.OTDR;

namespace Twilight.Module.Presentation.OTDRResult
{
    /// <summary>
    /// An OTDR result (OTDRTrace1): its summary, one OTDRTraceViewModel per wavelength that has a
    /// trace, and all traces in one plot, where OffSet moves each further trace that many dB away
    /// from the one before so that they can be told apart.
    /// </summary>
    public class OTDRResultViewModel : BindableBase
    {
        private string _title;
        private ResultType _result;
        private OTDRTestResult _otdrTestResult;
        private double _offSet;
        /// <summary>
        /// Both collections start empty, so bindings have a list to show before SetOTDRTestResult
        /// runs.
        /// </summary>
        private ObservableCollection<OTDRTraceViewModel> _traces = new ObservableCollection<OTDRTraceViewModel>();
        private ObservableCollection<IRenderableSeriesViewModel> _renderableSeries = new ObservableCollection<IRenderableSeriesViewModel>();

        public void SetOTDRTestResult(TestResult testResult)
        {
            Title = testResult.Label;
            Result = testResult.ResultType;
            OTDRTestResult = testResult.OTDRTestResult;

            var traces = new ObservableCollection<OTDRTraceViewModel>();
            // A wavelength whose trace data is absent gets an empty value list and is dropped
            // here, so Traces can end up with zero, one or two entries.
            for (int wavelengthNumber = 1; wavelengthNumber <= 2; wavelengthNumber++)
            {
                var trace = new OTDRTraceViewModel();
                trace.SetOTDRTrace(testResult, wavelengthNumber);
                if (trace.TraceValues.Count > 0)
                {
                    traces.Add(trace);
                }
            }
            // Traces has to be set before UpdateSeries, because UpdateSeries reads the property.
            Traces = traces;
            UpdateSeries();
        }

        private void UpdateSeries()
        {
            // The shift grows with a trace's position in Traces, not with its wavelength number.
            // With OffSet 2, the first kept trace is drawn at +0 dB and the second at +2 dB; if
            // wavelength 1 was dropped, wavelength 2 is drawn at +0 dB.
            RenderableSeries = new ObservableCollection<IRenderableSeriesViewModel>(Traces.Select((trace, index) =>
                OTDRTraceViewModel.CreateSeries(trace.Name, trace.StepDistance, trace.TraceValues, index * OffSet)));
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public ResultType Result
        {
            get { return _result; }
            set { SetProperty(ref _result, value); }
        }

        public OTDRTestResult OTDRTestResult
        {
            get { return _otdrTestResult; }
            set { SetProperty(ref _otdrTestResult, value); }
        }

        public double OffSet
        {
            get { return _offSet; }
            set
            {
                // The value is stored before the redraw so that UpdateSeries uses it; every set
                // rebuilds all series, including a set with an unchanged value.
                SetProperty(ref _offSet, value);
                UpdateSeries();
            }
        }

        public ObservableCollection<OTDRTraceViewModel> Traces
        {
            get { return _traces; }
            set { SetProperty(ref _traces, value); }
        }

        public ObservableCollection<IRenderableSeriesViewModel> RenderableSeries
        {
            get { return _renderableSeries; }
            set { SetProperty(ref _renderableSeries, value); }
        }
    }
}
