using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Prism.Mvvm;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using Twilight.Infrastructure.Globalization;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Presentation.OTDRResult
{
    /// <summary>
    /// One wavelength of an OTDR result (OTDRTrace2): its trace, drawn against distance in metres,
    /// and its event table. OffSet moves the trace up or down by that many dB.
    /// </summary>
    public class OTDRTraceViewModel : BindableBase
    {
        private List<float> _traceValues = new List<float>();
        private double _stepDistance;
        private string _name;
        private double _offSet;
        private IList _events;
        private ObservableCollection<IRenderableSeriesViewModel> _renderableSeries = new ObservableCollection<IRenderableSeriesViewModel>();

        /// <summary>
        /// Shows wavelength 1 or 2 of the result; a wavelength without trace data shows an empty
        /// plot. The import leaves TraceData.Wavelength unset, so the wavelength comes from the
        /// probe, as in the PDF report: single-mode 1310/1550 nm, multi-mode 850/1300 nm.
        /// </summary>
        public void SetOTDRTrace(TestResult testResult, int wavelengthNumber)
        {
            var otdrTestResult = testResult.OTDRTestResult;
            var adapter = testResult.LocalProbeInfo?.AdapterID;
            var wavelength = adapter == AdapterID.PROBE_OTDR_SM ? (wavelengthNumber == 1 ? 1310 : 1550)
                : adapter == AdapterID.PROBE_OTDR_MM ? (wavelengthNumber == 1 ? 850 : 1300) : 0;
            if (wavelengthNumber == 1)
            {
                var trace = otdrTestResult.Wavelength1TraceData;
                SetTrace(wavelength, trace?.StepDistance ?? 0, trace?.TraceDataBlobbed != null ? trace.TraceDataValues : null, otdrTestResult.Wavelength1EventDatas);
            }
            else
            {
                var trace = otdrTestResult.Wavelength2TraceData;
                SetTrace(wavelength, trace?.StepDistance ?? 0, trace?.TraceDataBlobbed != null ? trace.TraceDataValues : null, otdrTestResult.Wavelength2EventDatas);
            }
        }

        private void SetTrace(int wavelength, double stepDistance, List<float> values, IList events)
        {
            Name = wavelength + " nm";
            _stepDistance = stepDistance;
            _traceValues = values ?? new List<float>();
            Events = events;
            UpdateSeries();
        }

        /// <summary>
        /// The trace as a line: point i lies at i × step distance, at its value plus the offset.
        /// </summary>
        internal static LineRenderableSeriesViewModel CreateSeries(string name, double stepDistance, IList<float> values, double offSet)
        {
            var dataSeries = new XyDataSeries<double, double>() { SeriesName = name };
            for (int i = 0; i < values.Count; i++)
            {
                dataSeries.Append(i * stepDistance, values[i] + offSet);
            }

            return new LineRenderableSeriesViewModel() { DataSeries = dataSeries, StrokeThickness = 1, AntiAliasing = true };
        }

        private void UpdateSeries()
        {
            RenderableSeries = new ObservableCollection<IRenderableSeriesViewModel>
            {
                CreateSeries(Name, _stepDistance, _traceValues, OffSet)
            };
        }

        internal List<float> TraceValues => _traceValues;

        internal double StepDistance => _stepDistance;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public double OffSet
        {
            get { return _offSet; }
            set
            {
                SetProperty(ref _offSet, value);
                UpdateSeries();
            }
        }

        /// <summary>
        /// The wavelength's EventData1 or EventData2 rows.
        /// </summary>
        public IList Events
        {
            get { return _events; }
            set { SetProperty(ref _events, value); }
        }

        public ObservableCollection<IRenderableSeriesViewModel> RenderableSeries
        {
            get { return _renderableSeries; }
            set { SetProperty(ref _renderableSeries, value); }
        }

        public string XTitle => Resources.Distance + " (m)";

        public string YTitle => Resources.Power + " (dB)";
    }
}
