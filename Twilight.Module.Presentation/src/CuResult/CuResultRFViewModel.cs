/*
 * Turns one RFResult into everything a SciChart plot needs: line series, axis titles, a visible
 * frequency range, a cursor position and a table of worst-margin rows. SetPlotResult is the only
 * entry point. It stores the result, names the plot and sets the axis titles. It then adds
 * per-pair measured curves in a first switch, appends a limit curve in a second switch, and
 * finally marks every worst-margin row as Pass, Fail or Info. RenderableSeries and RFWorstMargins
 * are only appended to, never cleared, so a second SetPlotResult call on the same instance adds
 * another full set of curves and rows. The commands then act on the built series: they toggle
 * visibility by series name, export to CSV through the report service, switch to a log axis and
 * copy the plot image to the clipboard.
 */
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.PaletteProviders;
using SciChart.Data.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Twilight.Control;
using Twilight.Infrastructure;
using Twilight.Infrastructure.Converters;
using Twilight.Infrastructure.Events;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Presentation.Models;
using Twilight.Module.Presentation.Providers;
using Twilight.Module.Presentation.Services;

namespace Twilight.Module.Presentation.CuResult
{

    /// <summary>
    /// Derives from BindableBase, so each public setter below goes through SetProperty, which
    /// assigns the backing field and raises PropertyChanged only when the new value differs from
    /// the old one.
    /// </summary>
    public class CuResultRFViewModel : BindableBase
    {
        /// <summary>
        /// The event aggregator is used only by the CSV export command, to show and then hide the
        /// loading dialog around the export.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Receives the output path and the full RenderableSeries collection when the user exports
        /// to CSV.
        /// </summary>
        private readonly IReportService _reportService;
        /// <summary>
        /// Supplies two settings. IsFlipYaxis fixes the initial axis layout in the constructor.
        /// IsLengthFeet chooses both the distance axis title and whether locator distances are
        /// multiplied into feet, so the label and the data agree.
        /// </summary>
        private readonly IAppSettingService _appSettings;
        /// <summary>
        /// Asked for one new color per measured curve, in the exact order curves are added.
        /// Reordering the Add calls therefore changes which pair gets which color.
        /// </summary>
        private readonly IColorGenerator _colorGenerator;
        /// <summary>
        /// Set first in SetPlotResult, because GetRFTypeName reads _rfResult.CuTestResult for the
        /// ELTCTL case and would see null if the assignment came later.
        /// </summary>
        private RFResult _rfResult;
        /// <summary>
        /// Worst-margin rows for the table. A row is added only when a pair's curve is plotted and
        /// the result has at least one limit point.
        /// </summary>
        private ObservableCollection<CuRFWorstMargin> _rfWorstMargins;
        /// <summary>
        /// The row picked in the table. Selecting a row moves the chart cursor to that row's
        /// frequency.
        /// </summary>
        private CuRFWorstMargin _selectedRFWorstMargin;
        private ResultType _result;
        private string _plotName;
        /// <summary>
        /// Every line series on the chart, in insertion order: measured curves first, then at most
        /// one limit curve.
        /// </summary>
        private ObservableCollection<IRenderableSeriesViewModel> _renderableSeries;
        /// <summary>
        /// Cursor x position held as text. It is reset to "1" on each SetPlotResult and replaced by
        /// the selected row's frequency string.
        /// </summary>
        private string _xCursor;
        private bool _cursorVisible;
        private bool _isYAxisMirror;
        /// <summary>
        /// Kept in step with _isYAxisMirror: Top when mirrored, Bottom otherwise.
        /// </summary>
        private AxisAlignment _xAxisAlignment;
        private string _xTitle;
        private string _yTitle;
        /// <summary>
        /// Replaced with a fresh DoubleRange on every SetPlotResult. It gets bounds only for
        /// frequency-based result types with usable limit points.
        /// </summary>
        private IRange _xVisibleRange;
        private IRange _yVisibleRange;
        private bool _isLogarithmicAxis;
        /// <summary>
        /// Backing fields for the commands. Each one is created on first read of its property and
        /// then reused.
        /// </summary>
        private DelegateCommand<bool?> _changeToLogAxis;
        private DelegateCommand<Visual> _copyPlotToClipboard;
        private DelegateCommand _toogleSeriesCommand;
        private DelegateCommand _exportCSVCommand;
        private DelegateCommand _toogleMainCommand;
        private DelegateCommand _toogleRemoteCommand;

        /// <summary>
        /// Dependencies are injected. The collections start empty, and the axis titles start as
        /// plain English text that SetAxisLabel later replaces with localized text for every known
        /// RFType.
        /// </summary>
        public CuResultRFViewModel(IEventAggregator eventAggregator
            , IAppSettingService appSettings, IColorGenerator colorGenerator
            , IReportService reportService)
        {
            this._eventAggregator = eventAggregator;
            this._reportService = reportService;
            this._appSettings = appSettings;
            this._colorGenerator = colorGenerator;
            this._renderableSeries = new ObservableCollection<IRenderableSeriesViewModel>();
            this._rfWorstMargins = new ObservableCollection<CuRFWorstMargin>();

            this._xTitle = "Frequency (MHz)";
            this._yTitle = "Magnitude (dB)";

            // Writes the fields directly, so no change notifications are raised here. The pairing
            // matches the IsYAxisMirror setter: mirrored Y puts the X axis on top.
            if (appSettings.IsFlipYaxis)
            {
                this._isYAxisMirror = true;
                this._xAxisAlignment = AxisAlignment.Top;
            }
            else
            {
                this._isYAxisMirror = false;
                this._xAxisAlignment = AxisAlignment.Bottom;
            }

            // The cursor starts visible, and nothing else in this class changes that.
            this._cursorVisible = true;
        }

        /// <summary>
        /// Builds the whole plot from one result. Required inputs are rfResult.CuTestResult, its
        /// SweepFreq, its TestResult and its validity flags. Call it once per instance, because
        /// series, rows and colors accumulate across calls.
        /// </summary>
        public void SetPlotResult(RFResult rfResult)
        {
            // Must precede the PlotName assignment on the next line, since GetRFTypeName
            // dereferences _rfResult for ELTCTL.
            this._rfResult = rfResult;
            this.PlotName = GetRFTypeName(rfResult.RFType);
            this.Result = rfResult.Result;
            SetAxisLabel(rfResult.RFType);

            // Assigned to the backing fields, so the XVisibleRange and YVisibleRange setters do
            // not run here. The Y range is never given bounds in this method.
            this._xVisibleRange = new DoubleRange();
            this._yVisibleRange = new DoubleRange();

            // The cursor starts at "1" until a worst-margin row is selected.
            this.XCursor = "1";
            // Locator types plot against distance, not frequency, so they are skipped. Impedance
            // and every other frequency type get a frequency-based x range.
            var frequencyRange = rfResult.CuTestResult.SweepFreq;
            if (rfResult.RFType != RFType.NEXTLocator && rfResult.RFType != RFType.RLLocator
                && rfResult.RFType != RFType.ShieldLocator)
            {

                // The x range runs from the first sweep frequency to the sweep frequency at the
                // last limit point, each scaled by 0.001. For example, with LimitTotalPts of 200
                // it spans SweepFreq[0] to SweepFreq[199]. If that index is out of range for
                // SweepFreq, the call throws.
                if (rfResult.LimitTotalPts > 0)
                {
                    this._xVisibleRange.SetMinMax(frequencyRange.First() * 0.001,
                        frequencyRange[rfResult.LimitTotalPts - 1] * 0.001);
                }
                else
                {
                    // A result with no limit points borrows the LimitTotalPts of the IL result in
                    // the same test. Single throws unless exactly one IL entry exists. If IL also
                    // has zero points, the x range keeps no bounds.
                    var ilpt = rfResult.CuTestResult.RFResults.Single(result => result.RFType == RFType.IL)
                        .LimitTotalPts;
                    if (ilpt > 0)
                    {
                        this._xVisibleRange
                            .SetMinMax(frequencyRange.First() * 0.001, frequencyRange[ilpt - 1] * 0.001);
                    }
                }
            }

            // For result versions 290 and later, remote curves are shown only for DualEnded tests; for
            // older results they are shown unless the test ran with the SingleEnded option. This
            // one flag gates every remote series and remote worst-margin row below, and also the
            // remote shield-locator curve.
            var viewRemoteResult = (rfResult.CuTestResult.TestResult.Version >= 290) ? rfResult.CuTestResult.TestType == CopperTestType.DualEnded : !rfResult.CuTestResult.TestOptions.HasFlag(CopperTestOptions.SingleEnded);
            // First pass: adds the measured curves and worst-margin rows. Types not listed here
            // add nothing in this pass.
            switch (rfResult.RFType)
            {
                case RFType.IL:
                    {
                        // Each GetPairsData or GetWorstMarginData call passes false for local and
                        // true for remote data. The count 4 equals the number of PairWise keys
                        // filtered below.
                        var localPair = rfResult.GetPairsData<PairWise>(false, 4);
                        var remotePair = rfResult.GetPairsData<PairWise>(true, 4);

                        var ilLocalWorstMarginPair = rfResult.GetWorstMarginData<PairWise>(false, 4);
                        var ilRemoteWorstMarginPair = rfResult.GetWorstMarginData<PairWise>(true, 4);

                        var worstValueMarginPair = rfResult.GetWorstValueData<PairWise>(false, 4);
                        var worstRemoteValueMarginPair = rfResult.GetWorstValueData<PairWise>(true, 4);

                        var pairDescriptionConv = new EnumDescriptionTypeConverter<PairWise>();

                        // A pair whose PairWiseValid flag is clear is removed from the local curve
                        // map, the worst-margin map and the worst-value map. Its curve and its row
                        // therefore both disappear.
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_12)) { localPair.Remove(PairWise.PAIR_12); ilLocalWorstMarginPair.Remove(PairWise.PAIR_12); worstValueMarginPair.Remove(PairWise.PAIR_12); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_36)) { localPair.Remove(PairWise.PAIR_36); ilLocalWorstMarginPair.Remove(PairWise.PAIR_36); worstValueMarginPair.Remove(PairWise.PAIR_36); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_45)) { localPair.Remove(PairWise.PAIR_45); ilLocalWorstMarginPair.Remove(PairWise.PAIR_45); worstValueMarginPair.Remove(PairWise.PAIR_45); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_78)) { localPair.Remove(PairWise.PAIR_78); ilLocalWorstMarginPair.Remove(PairWise.PAIR_78); worstValueMarginPair.Remove(PairWise.PAIR_78); }

                        // IL adds only local curves and local worst-margin rows. Each tuple maps
                        // Item1 to Freq, Item2 to Data, Item3 to Limit and Item4 to Margin.
                        foreach (var key in localPair.Keys)
                        {
                            // The "Local " prefix is what ToggleMainCommand searches for, so
                            // changing this naming stops that toggle from finding the series.
                            RenderableSeries.Add(AddSeries(Resources.Local + " " + pairDescriptionConv.GetDescription(key), localPair[key], _colorGenerator.GetNextColor()));

                            // Rows are added only when the result has limit points; without a
                            // limit there is no margin to show.
                            if (ilLocalWorstMarginPair.ContainsKey(key) && _rfResult.LimitTotalPts > 0)
                            {
                                RFWorstMargins.Add(new CuRFWorstMargin()
                                {
                                    Name = Resources.Local + " " + pairDescriptionConv.GetDescription(key),
                                    Freq = ilLocalWorstMarginPair[key].Item1,
                                    Data = ilLocalWorstMarginPair[key].Item2,
                                    Limit = ilLocalWorstMarginPair[key].Item3,
                                    Margin = ilLocalWorstMarginPair[key].Item4
                                });
                            }
                        }

                        break;
                    }
                // RL, TCL and ELTCTL share one layout: for each valid pair the local curve is
                // added, then, when remote viewing is on, the remote curve, with their rows
                // following the same order.
                case RFType.RL:
                case RFType.TCL:
                case RFType.ELTCTL:
                    {
                        var localPair = rfResult.GetPairsData<PairWise>(false, 4);
                        var remotePair = rfResult.GetPairsData<PairWise>(true, 4);
                        var rlLocalWorstMarginPair = rfResult.GetWorstMarginData<PairWise>(false, 4);
                        var rlRemoteWorstMarginPair = rfResult.GetWorstMarginData<PairWise>(true, 4);
                        var pairDescriptionConv = new EnumDescriptionTypeConverter<PairWise>();

                        // Only the local map is pruned. The remote loop below walks the local
                        // keys, so a remote curve appears only for pairs that stayed valid
                        // locally.
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_12)) { localPair.Remove(PairWise.PAIR_12); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_36)) { localPair.Remove(PairWise.PAIR_36); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_45)) { localPair.Remove(PairWise.PAIR_45); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_78)) { localPair.Remove(PairWise.PAIR_78); }

                        foreach (var key in localPair.Keys)
                        {
                            RenderableSeries.Add(AddSeries(Resources.Local + " " + pairDescriptionConv.GetDescription(key), localPair[key], _colorGenerator.GetNextColor()));

                            if (rlLocalWorstMarginPair.ContainsKey(key) && _rfResult.LimitTotalPts > 0)
                            {
                                RFWorstMargins.Add(new CuRFWorstMargin()
                                {
                                    Name = Resources.Local + " " + pairDescriptionConv.GetDescription(key),
                                    Freq = rlLocalWorstMarginPair[key].Item1,
                                    Data = rlLocalWorstMarginPair[key].Item2,
                                    Limit = rlLocalWorstMarginPair[key].Item3,
                                    Margin = rlLocalWorstMarginPair[key].Item4
                                });
                            }

                            if (viewRemoteResult)
                            {
                                // Indexes remotePair with the local key. The "Remote " prefix is
                                // what ToggleRemoteCommand searches for.
                                RenderableSeries.Add(AddSeries(Resources.Remote + " " + pairDescriptionConv.GetDescription(key), remotePair[key], _colorGenerator.GetNextColor()));

                                if (rlRemoteWorstMarginPair.ContainsKey(key) && _rfResult.LimitTotalPts > 0)
                                {
                                    RFWorstMargins.Add(new CuRFWorstMargin()
                                    {
                                        Name = Resources.Remote + " " + pairDescriptionConv.GetDescription(key),
                                        Freq = rlRemoteWorstMarginPair[key].Item1,
                                        Data = rlRemoteWorstMarginPair[key].Item2,
                                        Limit = rlRemoteWorstMarginPair[key].Item3,
                                        Margin = rlRemoteWorstMarginPair[key].Item4
                                    });
                                }
                            }
                        }

                        break;
                    }
                // Same layout as RL, but keyed by pairs and additionally gated on pair-combination
                // validity.
                case RFType.PSNEXT:
                case RFType.PSACRF:
                case RFType.PSACRN:
                    {
                        var localPair = rfResult.GetPairsData<PairWise>(false, 4);
                        var remotePair = rfResult.GetPairsData<PairWise>(true, 4);
                        var rlLocalWorstMarginPair = rfResult.GetWorstMarginData<PairWise>(false, 4);
                        var rlRemoteWorstMarginPair = rfResult.GetWorstMarginData<PairWise>(true, 4);
                        var pairDescriptionConv = new EnumDescriptionTypeConverter<PairWise>();

                        // A PairComboValid of zero removes every pair here, even when its own
                        // PairWiseValid flag is set. In that case no curves or rows are produced
                        // for these types.
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_12) || rfResult.CuTestResult.PairComboValid == 0) { localPair.Remove(PairWise.PAIR_12); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_36) || rfResult.CuTestResult.PairComboValid == 0) { localPair.Remove(PairWise.PAIR_36); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_45) || rfResult.CuTestResult.PairComboValid == 0) { localPair.Remove(PairWise.PAIR_45); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_78) || rfResult.CuTestResult.PairComboValid == 0) { localPair.Remove(PairWise.PAIR_78); }

                        foreach (var key in localPair.Keys)
                        {
                            RenderableSeries.Add(AddSeries(Resources.Local + " " + pairDescriptionConv.GetDescription(key), localPair[key], _colorGenerator.GetNextColor()));

                            if (rlLocalWorstMarginPair.ContainsKey(key) && _rfResult.LimitTotalPts > 0)
                            {
                                RFWorstMargins.Add(new CuRFWorstMargin()
                                {
                                    Name = Resources.Local + " " + pairDescriptionConv.GetDescription(key),
                                    Freq = rlLocalWorstMarginPair[key].Item1,
                                    Data = rlLocalWorstMarginPair[key].Item2,
                                    Limit = rlLocalWorstMarginPair[key].Item3,
                                    Margin = rlLocalWorstMarginPair[key].Item4
                                });
                            }

                            if (viewRemoteResult)
                            {

                                RenderableSeries.Add(AddSeries(Resources.Remote + " " + pairDescriptionConv.GetDescription(key), remotePair[key], _colorGenerator.GetNextColor()));

                                if (rlRemoteWorstMarginPair.ContainsKey(key) && _rfResult.LimitTotalPts > 0)
                                {
                                    RFWorstMargins.Add(new CuRFWorstMargin()
                                    {
                                        Name = Resources.Remote + " " + pairDescriptionConv.GetDescription(key),
                                        Freq = rlRemoteWorstMarginPair[key].Item1,
                                        Data = rlRemoteWorstMarginPair[key].Item2,
                                        Limit = rlRemoteWorstMarginPair[key].Item3,
                                        Margin = rlRemoteWorstMarginPair[key].Item4
                                    });
                                }
                            }
                        }

                        break;
                    }
                // NEXT and ACRN are keyed by the six PairCombo values, each checked against its
                // PairComboValid flag, and use the same local-then-remote order.
                case RFType.NEXT:
                case RFType.ACRN:
                    {
                        var localPair = rfResult.GetPairsData<PairCombo>(false, 6);
                        var remotePair = rfResult.GetPairsData<PairCombo>(true, 6);
                        var localWorstMarginPair = rfResult.GetWorstMarginData<PairCombo>(false, 6);
                        var remoteWorstMarginPair = rfResult.GetWorstMarginData<PairCombo>(true, 6);
                        var pairDescriptionConv = new EnumDescriptionTypeConverter<PairCombo>();

                        if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_1236)) { localPair.Remove(PairCombo.PAIR_1236); }
                        if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_1245)) { localPair.Remove(PairCombo.PAIR_1245); }
                        if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_1278)) { localPair.Remove(PairCombo.PAIR_1278); }
                        if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_3645)) { localPair.Remove(PairCombo.PAIR_3645); }
                        if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_3678)) { localPair.Remove(PairCombo.PAIR_3678); }
                        if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_4578)) { localPair.Remove(PairCombo.PAIR_4578); }

                        foreach (var key in localPair.Keys)
                        {
                            RenderableSeries.Add(AddSeries(Resources.Local + " " + pairDescriptionConv.GetDescription(key), localPair[key], _colorGenerator.GetNextColor()));

                            if (localWorstMarginPair.ContainsKey(key) && _rfResult.LimitTotalPts > 0)
                            {
                                RFWorstMargins.Add(new CuRFWorstMargin()
                                {
                                    Name = Resources.Local + " " + pairDescriptionConv.GetDescription(key),
                                    Freq = localWorstMarginPair[key].Item1,
                                    Data = localWorstMarginPair[key].Item2,
                                    Limit = localWorstMarginPair[key].Item3,
                                    Margin = localWorstMarginPair[key].Item4
                                });
                            }

                            if (viewRemoteResult)
                            {
                                RenderableSeries.Add(AddSeries(Resources.Remote + " " + pairDescriptionConv.GetDescription(key), remotePair[key], _colorGenerator.GetNextColor()));

                                if (remoteWorstMarginPair.ContainsKey(key) && _rfResult.LimitTotalPts > 0)
                                {
                                    RFWorstMargins.Add(new CuRFWorstMargin()
                                    {
                                        Name = Resources.Remote + " " + pairDescriptionConv.GetDescription(key),
                                        Freq = remoteWorstMarginPair[key].Item1,
                                        Data = remoteWorstMarginPair[key].Item2,
                                        Limit = remoteWorstMarginPair[key].Item3,
                                        Margin = remoteWorstMarginPair[key].Item4
                                    });
                                }
                            }
                        }

                        break;
                    }
                // ACRF is keyed by the twelve PairComboACRF values and filtered by
                // PairComboACRFValid. Otherwise it follows the same local-then-remote layout.
                case RFType.ACRF:
                    {
                        var localPair = rfResult.GetPairsData<PairComboACRF>(false, 12);
                        var remotePair = rfResult.GetPairsData<PairComboACRF>(true, 12);
                        var localWorstMarginPair = rfResult.GetWorstMarginData<PairComboACRF>(false, 12);
                        var remoteWorstMarginPair = rfResult.GetWorstMarginData<PairComboACRF>(true, 12);
                        var pairDescriptionConv = new EnumDescriptionTypeConverter<PairComboACRF>();

                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_1236)) { localPair.Remove(PairComboACRF.PAIR_1236); }
                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_1245)) { localPair.Remove(PairComboACRF.PAIR_1245); }
                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_1278)) { localPair.Remove(PairComboACRF.PAIR_1278); }
                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_3612)) { localPair.Remove(PairComboACRF.PAIR_3612); }
                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_3645)) { localPair.Remove(PairComboACRF.PAIR_3645); }
                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_3678)) { localPair.Remove(PairComboACRF.PAIR_3678); }
                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_4512)) { localPair.Remove(PairComboACRF.PAIR_4512); }
                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_4536)) { localPair.Remove(PairComboACRF.PAIR_4536); }
                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_4578)) { localPair.Remove(PairComboACRF.PAIR_4578); }
                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_7812)) { localPair.Remove(PairComboACRF.PAIR_7812); }
                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_7836)) { localPair.Remove(PairComboACRF.PAIR_7836); }
                        if (!rfResult.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_7845)) { localPair.Remove(PairComboACRF.PAIR_7845); }

                        foreach (var key in localPair.Keys)
                        {
                            RenderableSeries.Add(AddSeries(Resources.Local + " " + pairDescriptionConv.GetDescription(key), localPair[key], _colorGenerator.GetNextColor()));

                            if (localWorstMarginPair.ContainsKey(key) && _rfResult.LimitTotalPts > 0)
                            {
                                RFWorstMargins.Add(new CuRFWorstMargin()
                                {
                                    Name = Resources.Local + " " + pairDescriptionConv.GetDescription(key),
                                    Freq = localWorstMarginPair[key].Item1,
                                    Data = localWorstMarginPair[key].Item2,
                                    Limit = localWorstMarginPair[key].Item3,
                                    Margin = localWorstMarginPair[key].Item4
                                });
                            }

                            if (viewRemoteResult)
                            {
                                RenderableSeries.Add(AddSeries(Resources.Remote + " " + pairDescriptionConv.GetDescription(key), remotePair[key], _colorGenerator.GetNextColor()));

                                if (remoteWorstMarginPair.ContainsKey(key) && _rfResult.LimitTotalPts > 0)
                                {
                                    RFWorstMargins.Add(new CuRFWorstMargin()
                                    {
                                        Name = Resources.Remote + " " + pairDescriptionConv.GetDescription(key),
                                        Freq = remoteWorstMarginPair[key].Item1,
                                        Data = remoteWorstMarginPair[key].Item2,
                                        Limit = remoteWorstMarginPair[key].Item3,
                                        Margin = remoteWorstMarginPair[key].Item4
                                    });
                                }
                            }
                        }

                        break;
                    }
                // Locators need at least two sweep points, or nothing is drawn. Only local data is
                // plotted. Series names carry no Local or Remote prefix, so neither toggle command
                // affects them.
                case RFType.RLLocator:
                    {
                        if (rfResult.TotalSweepPts > 1)
                        {
                            var localPair = rfResult.GetPairsData<PairWise>(false, 4);
                            var pairDescriptionConv = new EnumDescriptionTypeConverter<PairWise>();

                            if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_12)) { localPair.Remove(PairWise.PAIR_12); }
                            if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_36)) { localPair.Remove(PairWise.PAIR_36); }
                            if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_45)) { localPair.Remove(PairWise.PAIR_45); }
                            if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_78)) { localPair.Remove(PairWise.PAIR_78); }

                            // Distances are converted in place before the series copy the points,
                            // so the chart and the "(ft)" axis title set by SetAxisLabel agree.
                            if (_appSettings.IsLengthFeet)
                            {
                                foreach (var data in localPair.Values)
                                {
                                    ConvertToFeet(data);
                                }
                            }

                            foreach (var key in localPair.Keys)
                            {
                                RenderableSeries.Add(AddSeries(pairDescriptionConv.GetDescription(key), localPair[key], _colorGenerator.GetNextColor()));
                            }
                        }
                        break;
                    }
                // Same as RLLocator, but keyed by the six PairCombo values and filtered by
                // PairComboValid.
                case RFType.NEXTLocator:
                    {
                        if (rfResult.TotalSweepPts > 1)
                        {
                            var localPair = rfResult.GetPairsData<PairCombo>(false, 6);
                            var pairDescriptionConv = new EnumDescriptionTypeConverter<PairCombo>();

                            if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_1236)) { localPair.Remove(PairCombo.PAIR_1236); }
                            if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_1245)) { localPair.Remove(PairCombo.PAIR_1245); }
                            if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_1278)) { localPair.Remove(PairCombo.PAIR_1278); }
                            if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_3645)) { localPair.Remove(PairCombo.PAIR_3645); }
                            if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_3678)) { localPair.Remove(PairCombo.PAIR_3678); }
                            if (!rfResult.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_4578)) { localPair.Remove(PairCombo.PAIR_4578); }

                            if (_appSettings.IsLengthFeet)
                            {
                                foreach (var data in localPair.Values)
                                {
                                    ConvertToFeet(data);
                                }
                            }

                            foreach (var key in localPair.Keys)
                            {
                                RenderableSeries.Add(AddSeries(pairDescriptionConv.GetDescription(key), localPair[key], _colorGenerator.GetNextColor()));
                            }
                        }
                        break;
                    }
                // Version 290 and later supply per-pair shield data (2 local entries and 1
                // remote). Older results build one curve directly from LocalData.
                case RFType.ShieldLocator:
                    {
                        if (rfResult.TotalSweepPts > 1)
                        {
                            if (rfResult.CuTestResult.TestResult.Version >= 290)
                            {
                                var localPair = rfResult.GetPairsData<ShieldLocatorPair>(false, 2);    //Local
                                var remotePair = rfResult.GetPairsData<ShieldLocatorPair>(true, 1);    //Remote
                                var pairDescriptionConv = new EnumDescriptionTypeConverter<ShieldLocatorPair>();

                                // Both maps are converted so local and remote curves share the
                                // feet axis.
                                if (_appSettings.IsLengthFeet)
                                {
                                    foreach (var data in localPair.Values)
                                    {
                                        ConvertToFeet(data);
                                    }
                                    foreach (var data in remotePair.Values)
                                    {
                                        ConvertToFeet(data);
                                    }
                                }

                                // Shield curves are named from the enum description alone, without
                                // a Local or Remote prefix.
                                foreach (var key in localPair.Keys)
                                {
                                    RenderableSeries.Add(AddSeries(pairDescriptionConv.GetDescription(key), localPair[key], _colorGenerator.GetNextColor()));
                                }

                                if (viewRemoteResult)
                                {

                                    foreach (var key in remotePair.Keys)
                                    {
                                        // Every remote shield curve is labelled with the PAIR_Remote_Step
                                        // description, whatever its key.
                                        RenderableSeries.Add(AddSeries(pairDescriptionConv.GetDescription(ShieldLocatorPair.PAIR_Remote_Step), remotePair[key], _colorGenerator.GetNextColor()));
                                    }
                                }
                            }
                            else
                            {
                                // Older format: the x value is LocatorStepSize * i. For example,
                                // with step 0.5 the point at i = 4 sits at 2.0, before any feet
                                // conversion. LocalData must hold at least TotalLocatorPts values.
                                var localPair = new List<PointXY>();

                                for (int i = 0; i < rfResult.CuTestResult.TotalLocatorPts; i++)
                                {
                                    localPair.Add(new PointXY(rfResult.CuTestResult.LocatorStepSize * i, rfResult.LocalData[i]));
                                }

                                if (_appSettings.IsLengthFeet)
                                {
                                    ConvertToFeet(localPair);
                                }

                                RenderableSeries.Add(AddSeries(Resources.Shield, localPair, _colorGenerator.GetNextColor()));
                            }
                        }
                        break;
                    }
                // Impedance needs only one sweep point, unlike the locators. It plots local curves
                // only, adds no worst-margin rows and gets no limit curve.
                case RFType.Impedance:
                    if (rfResult.TotalSweepPts > 0)
                    {
                        var localPair = rfResult.GetPairsData<PairWise>(false, 4);
                        var remotePair = rfResult.GetPairsData<PairWise>(true, 4);
                        var pairDescriptionConv = new EnumDescriptionTypeConverter<PairWise>();

                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_12)) { localPair.Remove(PairWise.PAIR_12); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_36)) { localPair.Remove(PairWise.PAIR_36); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_45)) { localPair.Remove(PairWise.PAIR_45); }
                        if (!rfResult.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_78)) { localPair.Remove(PairWise.PAIR_78); }

                        foreach (var key in localPair.Keys)
                        {
                            RenderableSeries.Add(AddSeries(Resources.Local + " " + pairDescriptionConv.GetDescription(key), localPair[key], _colorGenerator.GetNextColor()));
                        }
                    }
                    break;
            }

            // Second pass: appends one limit curve after the measured curves. Locators and
            // Impedance are not listed, so they get none.
            switch (rfResult.RFType)
            {
                case RFType.IL:
                case RFType.ACRF:
                case RFType.PSACRF:
                case RFType.TCL:
                case RFType.ELTCTL:
                    {
                        // These types always draw the limit in plain red.
                        RenderableSeries.Add(AddSeries(Resources.Limit, rfResult.GetLimitData(), Colors.Red));
                        break;
                    }
                case RFType.RL:
                    {
                        // With the 3dB rule enabled and limit points present, the limit is drawn
                        // through a GreenRedLimitStrokePalette built from a frequency threshold
                        // instead of a fixed red stroke.
                        if (rfResult.CuTestResult.Enable3dBRule && rfResult.LimitTotalPts > 0)
                        {
                            // IL3dBFreq is used as an index into SweepFreq and is clamped when it
                            // reaches LimitTotalPts. For example, with 200 limit points and 200 or 250
                            // for IL3dBFreq, index 199 is used. The palette receives that sweep
                            // value scaled to MHz.
                            var index = rfResult.CuTestResult.IL3dBFreq >= rfResult.LimitTotalPts
                                ? rfResult.LimitTotalPts - 1 : rfResult.CuTestResult.IL3dBFreq;
                            // The threshold is the chosen sweep value scaled by 0.001, the same
                            // scaling used for the x range.
                            RenderableSeries.Add(AddSeries(Resources.Limit, rfResult.GetLimitData(),
                                new GreenRedLimitStrokePalette(
                                    rfResult.CuTestResult.SweepFreq[index] * 0.001))); //3dB freq based on ILpoint
                        }
                        else
                        {
                            RenderableSeries.Add(AddSeries(Resources.Limit, rfResult.GetLimitData(), Colors.Red));
                        }
                        break;
                    }
                case RFType.NEXT:
                case RFType.ACRN:
                case RFType.PSNEXT:
                case RFType.PSACRN:
                    {
                        // The 4dB rule mirrors the 3dB case using IL4dBFreq. For example, with 100
                        // limit points and IL4dBFreq of 40, the palette receives SweepFreq[40] *
                        // 0.001; an IL4dBFreq of 100 or more is clamped to index 99.
                        if (rfResult.CuTestResult.Enable4dBRule && rfResult.LimitTotalPts > 0)
                        {
                            var index = rfResult.CuTestResult.IL4dBFreq >= rfResult.LimitTotalPts
                                ? rfResult.LimitTotalPts - 1 : rfResult.CuTestResult.IL4dBFreq;
                            RenderableSeries.Add(AddSeries(Resources.Limit, rfResult.GetLimitData(),
                                new GreenRedLimitStrokePalette(
                                    rfResult.CuTestResult.SweepFreq[index] * 0.001))); //4dB freq based on ILpoint
                        }
                        else
                        {
                            RenderableSeries.Add(AddSeries(Resources.Limit, rfResult.GetLimitData(), Colors.Red));
                        }
                        break;
                    }
            }

            // Runs last, once every row exists. The array holds the same row objects as
            // RFWorstMargins, so the results set on it show up in the table.
            ValidateWorstMarginResult(rfResult.Result == ResultType.Info, RFWorstMargins.ToArray());
        }

        /// <summary>
        /// Multiplies each point's X by GlobalConstants.M2FT_CONSTANT, changing the list in place.
        /// Calling it twice on one list converts twice, so each list goes through it only once
        /// above.
        /// </summary>
        private void ConvertToFeet(List<PointXY> data)
        {
            for (var i = 0; i < data.Count; i++)
            {
                data[i].X = data[i].X * GlobalConstants.M2FT_CONSTANT;
            }
        }

        /// <summary>
        /// An Info-only result marks every row Info regardless of margin. Otherwise a negative
        /// margin means Fail, and zero or positive means Pass. For example, a margin of -0.2 fails
        /// and 0 passes. An empty array does nothing.
        /// </summary>
        private void ValidateWorstMarginResult(bool isInfoOnly, params IResultValidation[] pairs)
        {
            foreach (var p in pairs)
            {
                if (isInfoOnly)
                {
                    p.Result = ResultType.Info;
                }
                else
                {
                    p.Result = p.Margin < 0 ? ResultType.Fail : ResultType.Pass;
                }
            }
        }

        /// <summary>
        /// Maps the type to its localized plot name. ELTCTL depends on the test's IsELTCTL flag,
        /// choosing the ELTCTL or TCTL label, so _rfResult must already be set. Unknown types get
        /// an empty name.
        /// </summary>
        private string GetRFTypeName(RFType rFType)
        {
            switch (rFType)
            {
                case RFType.IL:
                    return Resources.IL;
                case RFType.RL:
                    return Resources.RL;
                case RFType.NEXT:
                    return Resources.NEXT;
                case RFType.ACRF:
                    return Resources.ACRF;
                case RFType.ACRN:
                    return Resources.ACRN;
                case RFType.PSNEXT:
                    return Resources.PSNEXT;
                case RFType.PSACRF:
                    return Resources.PSACRF;
                case RFType.PSACRN:
                    return Resources.PSACRN;
                case RFType.TCL:
                    return Resources.TCL;
                case RFType.ELTCTL:
                    if (_rfResult.CuTestResult.IsELTCTL)
                    {
                        return Resources.ELTCTL;
                    }
                    else
                    {
                        return Resources.TCTL;
                    }
                case RFType.NEXTLocator:
                    return Resources.NEXTLocator;
                case RFType.RLLocator:
                    return Resources.RLLocator;
                case RFType.Impedance:
                    return Resources.Impedance;
                case RFType.ShieldLocator:
                    return Resources.ShieldLocator;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Sets localized titles per type. Types not listed keep the previous titles, which on a
        /// new instance are the constructor's defaults. The distance unit follows IsLengthFeet, the
        /// same flag that drives ConvertToFeet.
        /// </summary>
        private void SetAxisLabel(RFType rfType)
        {
            switch (rfType)
            {
                case RFType.IL:
                case RFType.RL:
                case RFType.NEXT:
                case RFType.ACRF:
                case RFType.ACRN:
                case RFType.PSNEXT:
                case RFType.PSACRF:
                case RFType.PSACRN:
                case RFType.TCL:
                case RFType.ELTCTL:
                    XTitle = Resources.Frequency + " (MHz)";
                    YTitle = Resources.Magnitude + " (dB)";
                    break;
                case RFType.NEXTLocator:
                case RFType.ShieldLocator:
                    XTitle = Resources.Distance + (_appSettings.IsLengthFeet ? " (ft)" : " (m)");
                    YTitle = Resources.Magnitude + " (dB)";
                    break;
                case RFType.RLLocator:
                    YTitle = Resources.Impedance + " (Ω)";
                    XTitle = Resources.Distance + (_appSettings.IsLengthFeet ? " (ft)" : " (m)");
                    break;
                case RFType.Impedance:
                    XTitle = Resources.Frequency + " (MHz)";
                    YTitle = Resources.Impedance + " (Ω)";
                    break;
            }
        }

        /// <summary>
        /// Copies the points into a new XyDataSeries, so later changes to the list do not reach the
        /// chart. A null color leaves the stroke at the series default; the measured curves pass a
        /// generated color and the limit passes red.
        /// </summary>
        private LineRenderableSeriesViewModel AddSeries(string name, List<PointXY> data, Color? strokeColor = null)
        {
            var series = new LineRenderableSeriesViewModel();
            var dataSeries = new XyDataSeries<double, double>() { SeriesName = name };

            foreach (var point in data)
            {
                dataSeries.Append(point.X, point.Y);
            }

            series.StrokeThickness = 1;
            series.AntiAliasing = true;
            series.DataSeries = dataSeries;

            if (strokeColor.HasValue)
            {
                series.Stroke = strokeColor;
            }

            return series;
        }

        /// <summary>
        /// Same as the color overload, but the stroke comes from the palette provider. It is used
        /// only for the RL 3dB and NEXT-family 4dB limit curves.
        /// </summary>
        private LineRenderableSeriesViewModel AddSeries(string name, List<PointXY> data, IPaletteProvider palette)
        {
            var series = new LineRenderableSeriesViewModel();
            var dataSeries = new XyDataSeries<double, double>() { SeriesName = name };

            foreach (var point in data)
            {
                dataSeries.Append(point.X, point.Y);
            }

            series.StrokeThickness = 1;
            series.AntiAliasing = true;
            series.DataSeries = dataSeries;
            series.PaletteProvider = palette;

            return series;
        }

        public ObservableCollection<CuRFWorstMargin> RFWorstMargins
        {
            get { return _rfWorstMargins; }
            set { SetProperty(ref _rfWorstMargins, value); }
        }

        /// <summary>
        /// Selecting a row moves the cursor to that row's frequency text. Setting null leaves the
        /// cursor where it was.
        /// </summary>
        public CuRFWorstMargin SelectedRFWorstMargin
        {
            get { return _selectedRFWorstMargin; }
            set
            {
                SetProperty(ref _selectedRFWorstMargin, value);
                if (_selectedRFWorstMargin != null)
                {
                    // Freq is read through Value, so a selected row is expected to carry a
                    // frequency.
                    this.XCursor = _selectedRFWorstMargin.Freq.Value.ToString();
                }
            }
        }

        /// <summary>
        /// The overall result of the plotted measurement, copied from the RFResult. It also decides
        /// whether the rows are marked Info.
        /// </summary>
        public ResultType Result
        {
            get { return _result; }
            set { SetProperty(ref _result, value); }
        }

        public string PlotName
        {
            get { return _plotName; }
            set { SetProperty(ref _plotName, value); }
        }

        public ObservableCollection<IRenderableSeriesViewModel> RenderableSeries
        {
            get { return _renderableSeries; }
            set { SetProperty(ref _renderableSeries, value); }
        }

        public string XCursor
        {
            get { return _xCursor; }
            set { SetProperty(ref _xCursor, value); }
        }

        public bool CursorVisible
        {
            get { return _cursorVisible; }
            set { SetProperty(ref _cursorVisible, value); }
        }

        /// <summary>
        /// Setting this also moves the X axis: Top when mirrored, Bottom otherwise. That matches
        /// the constructor's initial choice from IsFlipYaxis.
        /// </summary>
        public bool IsYAxisMirror
        {
            get { return _isYAxisMirror; }
            set
            {
                SetProperty(ref _isYAxisMirror, value);

                if (_isYAxisMirror)
                {
                    this.XAxisAlignment = AxisAlignment.Top;
                }
                else
                {
                    this.XAxisAlignment = AxisAlignment.Bottom;
                }
            }
        }

        public AxisAlignment XAxisAlignment
        {
            get { return _xAxisAlignment; }
            set { SetProperty(ref _xAxisAlignment, value); }
        }

        public string XTitle
        {
            get { return _xTitle; }
            set { SetProperty(ref _xTitle, value); }
        }

        public string YTitle
        {
            get { return _yTitle; }
            set { SetProperty(ref _yTitle, value); }
        }

        /// <summary>
        /// Bound to the chart's x range. SetPlotResult writes the field directly rather than
        /// through this setter.
        /// </summary>
        public IRange XVisibleRange
        {
            get { return _xVisibleRange; }
            set { SetProperty(ref _xVisibleRange, value); }
        }

        public IRange YVisibleRange
        {
            get { return _yVisibleRange; }
            set { SetProperty(ref _yVisibleRange, value); }
        }

        /// <summary>
        /// Changed only through ChangeToLogAxis.
        /// </summary>
        public bool IsLogarithmicAxis
        {
            get { return _isLogarithmicAxis; }
            set { SetProperty(ref _isLogarithmicAxis, value); }
        }

        /// <summary>
        /// The command parameter's Value is read directly, so the bound parameter must carry true
        /// or false.
        /// </summary>
        public DelegateCommand<bool?> ChangeToLogAxis
        {
            get
            {
                if (_changeToLogAxis == null)
                {
                    _changeToLogAxis = new DelegateCommand<bool?>(isLog =>
                    {
                        IsLogarithmicAxis = isLog.Value;
                    });
                }

                return _changeToLogAxis;
            }
        }

        /// <summary>
        /// Captures the visual passed as the command parameter through ControlOps.CaptureScreen
        /// with the arguments 192 and 192, and puts the resulting image on the system clipboard.
        /// </summary>
        public DelegateCommand<Visual> CopyPlotToClipboard
        {
            get
            {
                if (_copyPlotToClipboard == null)
                {
                    _copyPlotToClipboard = new DelegateCommand<Visual>(sender =>
                    {
                        var image = ControlOps.CaptureScreen(sender, 192, 192);
                        Clipboard.SetImage(image);
                    });
                }

                return _copyPlotToClipboard;
            }
        }

        /// <summary>
        /// Inverts each series on its own instead of setting one shared state, so a mix of shown
        /// and hidden series stays mixed after the toggle.
        /// </summary>
        public DelegateCommand ToggleSeriesCommand
        {
            get
            {
                if (_toogleSeriesCommand == null)
                {
                    _toogleSeriesCommand = new DelegateCommand(() =>
                    {
                        foreach (var item in RenderableSeries)
                        {
                            item.IsVisible = !item.IsVisible;
                        }
                    });
                }

                return _toogleSeriesCommand;
            }
        }

        /// <summary>
        /// Asks for a file name. On OK it shows the loading dialog and exports every series; the
        /// hide event is published on both paths, including cancel.
        /// </summary>
        public DelegateCommand ExportCSVCommand
        {
            get
            {
                if (_exportCSVCommand == null)
                {
                    _exportCSVCommand = new DelegateCommand(() =>
                    {
                        SaveFileDialog dlg = new SaveFileDialog()
                        {
                            DefaultExt = "csv",
                            Filter = "Comma Seperated (*.csv)|*.csv"
                        };

                        if (dlg.ShowDialog() == true)
                        {
                            _eventAggregator.GetEvent<ShowLoadingDialogEvent>().Publish(Resources.LoadingMsg);
                            _reportService.ExportReport(dlg.FileName, RenderableSeries);
                        }

                        _eventAggregator.GetEvent<HideLoadingDialogEvent>().Publish();
                    });
                }

                return _exportCSVCommand;
            }
        }

        /// <summary>
        /// Finds series whose name contains Resources.Local, which relies on the "Local " prefix
        /// added in SetPlotResult. Locator, shield and limit curves carry no such prefix.
        /// </summary>
        public DelegateCommand ToggleMainCommand
        {
            get
            {
                if (_toogleMainCommand == null)
                {
                    _toogleMainCommand = new DelegateCommand(() =>
                    {
                        foreach (var item in RenderableSeries)
                        {
                            if (item.DataSeries.SeriesName.Contains(Resources.Local))
                            {
                                item.IsVisible = !item.IsVisible;
                            }
                        }
                    });
                }

                return _toogleMainCommand;
            }
        }

        /// <summary>
        /// Finds series whose name contains Resources.Remote, which relies on the "Remote " prefix.
        /// The remote shield curves are named without it and are not matched.
        /// </summary>
        public DelegateCommand ToggleRemoteCommand
        {
            get
            {
                if (_toogleRemoteCommand == null)
                {
                    _toogleRemoteCommand = new DelegateCommand(() =>
                    {
                        foreach (var item in RenderableSeries)
                        {
                            if (item.DataSeries.SeriesName.Contains(Resources.Remote))
                            {
                                item.IsVisible = !item.IsVisible;
                            }
                        }
                    });
                }

                return _toogleRemoteCommand;
            }
        }
    }
}
