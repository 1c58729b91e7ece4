/*
 * Writes one copper test result as CSV: first a block of label/value summary rows built from
 * CuTestResult, then the plot rows produced by the base class. CreateContent drives it.
 * GenerateHeaderData rebuilds _summaryData, CreateContent writes those rows, then GeneratePlotData
 * fills _plotData, which is written after them. Numbers are formatted with the invariant culture,
 * and lengths are shown in metres or feet according to the app setting. Per-RF-type worst margins
 * are taken over the pairs flagged valid, and an overall worst margin is taken across the results
 * that count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Twilight.Infrastructure;
using Twilight.Infrastructure.Converters;
using Twilight.Infrastructure.Globalization;
using Twilight.Infrastructure.Services;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;
using Twilight.Module.Presentation.Models;

namespace Twilight.Module.Report.Documents
{
	/// <summary>
	/// Copper test result report in CSV format
	/// </summary>
	public class CuCSVReport : CuPlotsReport
	{
		/// <summary>
		/// List of Summary data in CSV format
		/// </summary>
		private List<string> _summaryData;
		/// <summary>
		/// Read only for IsLengthFeet, which picks between the feet and metre length rows.
		/// </summary>
		private readonly IAppSettingService _appSetting;
		/// <summary>
		/// Turns ProbeID values into their description text for the main and remote adapter cells.
		/// </summary>
		private readonly EnumDescriptionTypeConverter<ProbeID> probeIDConverter = new EnumDescriptionTypeConverter<ProbeID>();
		/// <summary>
		/// Turns ResultType values into description text for the overall result and wiremap cells.
		/// </summary>
		private readonly EnumDescriptionTypeConverter<ResultType> resultTypeConverter = new EnumDescriptionTypeConverter<ResultType>();

		public CuCSVReport(IAppSettingService appSetting)
		{
			_appSetting = appSetting;
		}

		/// <summary>
		/// Document Content
		/// </summary>
		/// <returns></returns>
		public override ICSVPage CreateContent(StreamWriter document)
		{
			// Summary rows must come first. GenerateHeaderData replaces _summaryData with a new
			// list on each call, so calling CreateContent twice does not repeat rows inside one
			// list.
			GenerateHeaderData();
			foreach (var headeri in _summaryData)
			{
				// Each summary row becomes one line; the writer is neither flushed nor closed
				// here, so that stays with the caller.
				document.WriteLine(headeri);
			}

			// GeneratePlotData is inherited and fills _plotData, which is written straight after
			// the column header row that ends the summary block.
			GeneratePlotData();
			foreach (var plotitem in _plotData)
				document.WriteLine(plotitem);

			// Returns the report itself as the page result.
			return this;
		}

		/// <summary>
		/// Create Header
		/// </summary>
		private void GenerateHeaderData()
		{
			//headline
			_summaryData = new List<string>();
			// Values other than the label are joined with bare commas and no quoting, so a comma
			// inside a name or project adds a cell and shifts the rest of that row.
			_summaryData.Add(Resources.CableID + "," + CuSummaryCSVReport.EscapeCsv(CuTestResult.TestResult.Label));
			// The overall result is the description text of the enum value, not its name.
			_summaryData.Add(Resources.OverallResult + "," + resultTypeConverter.GetDescription(CuTestResult.TestResult.ResultType));
			// With no RF result that counts this prints double.MaxValue followed by "dB".
			_summaryData.Add(Resources.WorstMargin + "," + GetTotalWorstMargin().ToString(CultureInfo.InvariantCulture) + "dB");

			// Label-only rows such as this end in a comma, so the value cell is present but empty.
			_summaryData.Add(Resources.CustomHeader + ",");
			// TestTime uses its parameterless ToString, unlike the numeric cells, which pass the
			// invariant culture.
			_summaryData.Add(Resources.DateTime + "," + CuTestResult.TestResult.TestTime.ToString());
			_summaryData.Add(Resources.Operator + "," + CuTestResult.TestResult.Operator);
			_summaryData.Add(Resources.TestStandard + "," + CuTestResult.CopperLimit.Name);
			// The label cell joins four resource names with slashes, and the four values then fill
			// four separate cells in the same order.
			_summaryData.Add(Resources.CableType + "/" + Resources.Manufacturer + "/" + Resources.Name + "/" + Resources.NVP + "," + CuTestResult.CopperCable.CableType.ToString() + "," + CuTestResult.CopperCable.Manufacturer + "," + CuTestResult.CopperCable.Name + "," + CuTestResult.CopperCable.NVP.ToString(CultureInfo.InvariantCulture));
			// Same layout as the cable row, with three values: connector type, manufacturer and
			// name.
			_summaryData.Add(Resources.Connector + "/" + Resources.Manufacturer + "/" + Resources.Name + "," + CuTestResult.CopperConnector.ConnectorType.ToString() + "," + CuTestResult.CopperConnector.Manufacturer + "," + CuTestResult.CopperConnector.Name);
			_summaryData.Add(Resources.SWVersion + "," + CuTestResult.TestResult.LocalDeviceInfo.SWVersion);
			_summaryData.Add(Resources.Tester + "," + CuTestResult.TestResult.LocalDeviceInfo.InstrumentType);
			// Both serial number rows share one label; the first holds the local device and the
			// next the remote one, so only their order tells them apart.
			_summaryData.Add(Resources.SerialNo + "," + CuTestResult.TestResult.LocalDeviceInfo.SerialNo);
			_summaryData.Add(Resources.SerialNo + "," + CuTestResult.TestResult.RemoteDeviceInfo.SerialNo);
			// Main adapter comes from the local probe and remote adapter from the remote probe.
			_summaryData.Add(Resources.MainAdapter + "," + probeIDConverter.GetDescription(CuTestResult.TestResult.LocalProbeInfo.ProbeID));
			_summaryData.Add(Resources.RemoteAdapter + "," + probeIDConverter.GetDescription(CuTestResult.TestResult.RemoteProbeInfo.ProbeID));
			_summaryData.Add(Resources.Project + "," + CuTestResult.TestResult.Project);

			// Location rows carry their label with an empty value cell.
			_summaryData.Add(Resources.Building + ",");
			_summaryData.Add(Resources.Floor + ",");
			_summaryData.Add(Resources.Room + ",");
			_summaryData.Add(Resources.Rack + ",");
			_summaryData.Add(Resources.Panel + ",");
			_summaryData.Add(Resources.LabelSource + ",");
			// Adds a third cell for the wiring code: "T568B" only when WiringCode equals T568B,
			// and "T568A" for any other value.
			_summaryData.Add(Resources.WiremapResult + "," + resultTypeConverter.GetDescription(CuTestResult.WiremapResult.Result) + "," + (CuTestResult.WiringCode == WiringCodeType.T568B ? "T568B" : "T568A"));
			//lengh, delay and skew
			if (_appSetting.IsLengthFeet)
			{
				// Every length value, overall and per pair, is multiplied by
				// GlobalConstants.M2FT_CONSTANT before formatting. Layout is label, overall, an
				// empty cell, then pairs 12, 36, 45 and 78.
				_summaryData.Add(Resources.Length + "," + (CuTestResult.LengthResult.OverallLength * GlobalConstants.M2FT_CONSTANT).ToString(CultureInfo.InvariantCulture) + ",," + (CuTestResult.LengthResult.Data12 * GlobalConstants.M2FT_CONSTANT).ToString(CultureInfo.InvariantCulture) + "," + (CuTestResult.LengthResult.Data36 * GlobalConstants.M2FT_CONSTANT).ToString(CultureInfo.InvariantCulture) + "," + (CuTestResult.LengthResult.Data45 * GlobalConstants.M2FT_CONSTANT).ToString(CultureInfo.InvariantCulture) + "," + (CuTestResult.LengthResult.Data78 * GlobalConstants.M2FT_CONSTANT).ToString(CultureInfo.InvariantCulture));
				// The units row follows the length row and names the unit used by the length
				// values above it.
				_summaryData.Add(Resources.Units + "," + Resources.Feet + "(ft)");
			}
			else
			{
				// Metre values are written unconverted, in the same cell layout as the feet row,
				// so per-pair columns line up either way.
				_summaryData.Add(Resources.Length + "," + CuTestResult.LengthResult.OverallLength.ToString(CultureInfo.InvariantCulture) + ",," + CuTestResult.LengthResult.Data12.ToString(CultureInfo.InvariantCulture) + "," + CuTestResult.LengthResult.Data36.ToString(CultureInfo.InvariantCulture) + "," + CuTestResult.LengthResult.Data45.ToString(CultureInfo.InvariantCulture) + "," + CuTestResult.LengthResult.Data78.ToString(CultureInfo.InvariantCulture));
				_summaryData.Add(Resources.Units + "," + Resources.Meter + "(m)");
			}

			// The first value is the mean of the four pair delays, computed as the sum times 0.25.
			// For example, 500, 502, 504 and 506 sum to 2012, giving 503. An empty cell follows,
			// then each pair delay.
			_summaryData.Add(Resources.Delay + "," +
				((CuTestResult.DelayResult.Data12 + CuTestResult.DelayResult.Data36 + CuTestResult.DelayResult.Data45 + CuTestResult.DelayResult.Data78) * 0.25).ToString(CultureInfo.InvariantCulture) + ",," +
				(CuTestResult.DelayResult.Data12).ToString(CultureInfo.InvariantCulture) + "," +
				(CuTestResult.DelayResult.Data36).ToString(CultureInfo.InvariantCulture) + "," +
				(CuTestResult.DelayResult.Data45).ToString(CultureInfo.InvariantCulture) + "," +
				(CuTestResult.DelayResult.Data78).ToString(CultureInfo.InvariantCulture));

			// Same layout as the delay row: the mean skew of the four pairs, an empty cell, then
			// each pair's skew.
			_summaryData.Add(Resources.DelaySkew + "," +
				((CuTestResult.DelayResult.DelaySkew12 + CuTestResult.DelayResult.DelaySkew36 + CuTestResult.DelayResult.DelaySkew45 + CuTestResult.DelayResult.DelaySkew78) * 0.25).ToString(CultureInfo.InvariantCulture) + ",," +
				(CuTestResult.DelayResult.DelaySkew12).ToString(CultureInfo.InvariantCulture) + "," +
				(CuTestResult.DelayResult.DelaySkew36).ToString(CultureInfo.InvariantCulture) + "," +
				(CuTestResult.DelayResult.DelaySkew45).ToString(CultureInfo.InvariantCulture) + "," +
				(CuTestResult.DelayResult.DelaySkew78).ToString(CultureInfo.InvariantCulture));
			//rf data
			bool ischeckVHF = !CuTestResult.TestOptions.HasFlag(CopperTestOptions.StandardTestOptMask);
			// Holds one chosen worst margin per RF type; the summary rows below look types up
			// here.
			var worstMarginByRFType = new Dictionary<RFType, CuRFWorstMargin>();
			foreach (var item in CuTestResult.RFResults)
			{
				// Candidates are gathered afresh for each result, so margins from different
				// results never mix.
				var worstMarginDatas = new List<CuRFWorstMargin>();
				// RF types with no case here keep an empty list, and so receive the sentinel from
				// GetWorstMargin. The same happens in every case when LimitTotalPts is not
				// positive.
				switch (item.RFType)
				{
					case RFType.IL:
						// IL takes only the false-argument worst margins, whatever ischeckVHF is,
						// so each valid pair gives at most one candidate.
						var lSplitData = item.GetPairsData<PairWise>(false, 4);
						var lSplitMWorstMarginData = item.GetWorstMarginData<PairWise>(false, 4);
						var lSplitVWorstMarginData = item.GetWorstMarginData<PairWise>(true, 4);
						// Pairs not flagged in PairWiseValid are removed from the pairs data,
						// whose keys drive the loop below. Their margins are therefore skipped
						// even though the margin dictionaries are left unfiltered.
						if (!item.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_12))
							lSplitData.Remove(PairWise.PAIR_12);
						if (!item.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_36))
							lSplitData.Remove(PairWise.PAIR_36);
						if (!item.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_45))
							lSplitData.Remove(PairWise.PAIR_45);
						if (!item.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_78))
							lSplitData.Remove(PairWise.PAIR_78);

						foreach (PairWise lkey in lSplitData.Keys)
						{
							// A pair counts only if the margin data has an entry for it and the
							// result has limit points; Item1 becomes Freq and Item4 Margin.
							if (lSplitMWorstMarginData.ContainsKey(lkey) && item.LimitTotalPts > 0)
							{
								worstMarginDatas.Add(new CuRFWorstMargin()
								{
									Freq = lSplitMWorstMarginData[lkey].Item1,
									Margin = lSplitMWorstMarginData[lkey].Item4
								});
							}
						}
						break;
					// These six types share the four-pair handling, filtered by PairWiseValid as
					// for IL.
					case RFType.RL:
					case RFType.PSNEXT:
					case RFType.PSACRF:
					case RFType.PSACRN:
					case RFType.TCL:
					case RFType.ELTCTL:
						var lCombXTdata = item.GetPairsData<PairWise>(false, 4);
						var lCombDataXTMWorstMargin = item.GetWorstMarginData<PairWise>(false, 4);
						var lCombDataXTVWorstMargin = item.GetWorstMarginData<PairWise>(true, 4);
						if (!item.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_12))
							lCombXTdata.Remove(PairWise.PAIR_12);
						if (!item.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_36))
							lCombXTdata.Remove(PairWise.PAIR_36);
						if (!item.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_45))
							lCombXTdata.Remove(PairWise.PAIR_45);
						if (!item.CuTestResult.PairWiseValid.HasFlag(PairWiseFlag.PAIR_78))
							lCombXTdata.Remove(PairWise.PAIR_78);
						foreach (PairWise lkey in lCombXTdata.Keys)
						{
							if (lCombDataXTMWorstMargin.ContainsKey(lkey) && item.LimitTotalPts > 0)
							{
								worstMarginDatas.Add(new CuRFWorstMargin()
								{
									Freq = lCombDataXTMWorstMargin[lkey].Item1,
									Margin = lCombDataXTMWorstMargin[lkey].Item4
								});
							}
							// When ischeckVHF holds, the true-argument margin is added as well, so
							// one pair can give two candidates; GetWorstMargin keeps the lowest of
							// all of them.
							if (ischeckVHF && lCombDataXTVWorstMargin.ContainsKey(lkey) && item.LimitTotalPts > 0)
							{
								worstMarginDatas.Add(new CuRFWorstMargin()
								{
									Freq = lCombDataXTVWorstMargin[lkey].Item1,
									Margin = lCombDataXTVWorstMargin[lkey].Item4
								});
							}
						}
						break;
					// NEXT and ACRN are keyed by six pair combinations rather than four pairs, and
					// they are filtered by PairComboValid.
					case RFType.NEXT:
					case RFType.ACRN:
						var lCombNEXTdata = item.GetPairsData<PairCombo>(false, 6);
						var lCombNEXTdataGMWorstMargin = item.GetWorstMarginData<PairCombo>(false, 6);
						var lCombNEXTdataGVWorstMargin = item.GetWorstMarginData<PairCombo>(true, 6);
						if (!item.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_1236))
							lCombNEXTdata.Remove(PairCombo.PAIR_1236);
						if (!item.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_1245))
							lCombNEXTdata.Remove(PairCombo.PAIR_1245);
						if (!item.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_1278))
							lCombNEXTdata.Remove(PairCombo.PAIR_1278);
						if (!item.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_3645))
							lCombNEXTdata.Remove(PairCombo.PAIR_3645);
						if (!item.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_3678))
							lCombNEXTdata.Remove(PairCombo.PAIR_3678);
						if (!item.CuTestResult.PairComboValid.HasFlag(PairComboFlag.PAIR_4578))
							lCombNEXTdata.Remove(PairCombo.PAIR_4578);
						foreach (PairCombo lkey in lCombNEXTdata.Keys)
						{
							if (lCombNEXTdataGMWorstMargin.ContainsKey(lkey) && item.LimitTotalPts > 0)
							{
								worstMarginDatas.Add(new CuRFWorstMargin()
								{
									Freq = lCombNEXTdataGMWorstMargin[lkey].Item1,
									Margin = lCombNEXTdataGMWorstMargin[lkey].Item4
								});
							}
							if (ischeckVHF && lCombNEXTdataGVWorstMargin.ContainsKey(lkey) && item.LimitTotalPts > 0)
							{
								worstMarginDatas.Add(new CuRFWorstMargin()
								{
									Freq = lCombNEXTdataGVWorstMargin[lkey].Item1,
									Margin = lCombNEXTdataGVWorstMargin[lkey].Item4
								});
							}
						}
						break;
					// ACRF uses twelve keys, with each pair combination present in both orders
					// (for example PAIR_1236 and PAIR_3612), filtered by PairComboACRFValid.
					case RFType.ACRF:
						var lCombFENdata = item.GetPairsData<PairComboACRF>(false, 12);
						var lCombFENdataGMWorstMargin = item.GetWorstMarginData<PairComboACRF>(false, 12);
						var lCombFENdataGVWorstMargin = item.GetWorstMarginData<PairComboACRF>(true, 12);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_1236))
							lCombFENdata.Remove(PairComboACRF.PAIR_1236);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_1245))
							lCombFENdata.Remove(PairComboACRF.PAIR_1245);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_1278))
							lCombFENdata.Remove(PairComboACRF.PAIR_1278);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_3645))
							lCombFENdata.Remove(PairComboACRF.PAIR_3645);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_3678))
							lCombFENdata.Remove(PairComboACRF.PAIR_3678);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_4578))
							lCombFENdata.Remove(PairComboACRF.PAIR_4578);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_3612))
							lCombFENdata.Remove(PairComboACRF.PAIR_3612);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_4512))
							lCombFENdata.Remove(PairComboACRF.PAIR_4512);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_7812))
							lCombFENdata.Remove(PairComboACRF.PAIR_7812);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_4536))
							lCombFENdata.Remove(PairComboACRF.PAIR_4536);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_7836))
							lCombFENdata.Remove(PairComboACRF.PAIR_7836);
						if (!item.CuTestResult.PairComboACRFValid.HasFlag(PairComboACRFFlag.PAIR_7845))
							lCombFENdata.Remove(PairComboACRF.PAIR_7845);
						foreach (PairComboACRF lkey in lCombFENdata.Keys)
						{
							if (lCombFENdataGMWorstMargin.ContainsKey(lkey) && item.LimitTotalPts > 0)
							{
								worstMarginDatas.Add(new CuRFWorstMargin()
								{
									Freq = lCombFENdataGMWorstMargin[lkey].Item1,
									Margin = lCombFENdataGMWorstMargin[lkey].Item4
								});
							}
							if (ischeckVHF && lCombFENdataGVWorstMargin.ContainsKey(lkey) && item.LimitTotalPts > 0)
							{
								worstMarginDatas.Add(new CuRFWorstMargin()
								{
									Freq = lCombFENdataGVWorstMargin[lkey].Item1,
									Margin = lCombFENdataGVWorstMargin[lkey].Item4
								});
							}
						}
						break;
				}
				// Every result gets an entry, even for types the switch skips. Add throws
				// ArgumentException if RFResults holds two results with the same RFType.
				worstMarginByRFType.Add(item.RFType, GetWorstMargin(worstMarginDatas));
			}
			// Margin rows are label, margin, then frequency followed by "MHz". A type absent from
			// RFResults gives the label and an empty cell. A type present with no candidates
			// prints double.MaxValue and a frequency cell of just "MHz", since the sentinel leaves
			// Freq unset. This IL label joins its two parts without the space used in the rows
			// below.
			if (worstMarginByRFType.ContainsKey(RFType.IL))
				_summaryData.Add(Resources.IL + Resources.Margin + "," + worstMarginByRFType[RFType.IL].Margin?.ToString(CultureInfo.InvariantCulture) + "," + worstMarginByRFType[RFType.IL].Freq?.ToString(CultureInfo.InvariantCulture) + "MHz");
			else
				_summaryData.Add(Resources.IL + Resources.Margin + ",");
			// Rows come in a fixed order (IL, NEXT, RL, ACRN, ACRF, PSNEXT, PSACRN, PSACRF), not
			// the order of RFResults.
			if (worstMarginByRFType.ContainsKey(RFType.NEXT))
				_summaryData.Add(Resources.NEXT + " " + Resources.Margin + "," + worstMarginByRFType[RFType.NEXT].Margin?.ToString(CultureInfo.InvariantCulture) + "," + worstMarginByRFType[RFType.NEXT].Freq?.ToString(CultureInfo.InvariantCulture) + "MHz");
			else
				_summaryData.Add(Resources.NEXT + " " + Resources.Margin + ",");

			if (worstMarginByRFType.ContainsKey(RFType.RL))
				_summaryData.Add(Resources.RL + " " + Resources.Margin + "," + worstMarginByRFType[RFType.RL].Margin?.ToString(CultureInfo.InvariantCulture) + "," + worstMarginByRFType[RFType.RL].Freq?.ToString(CultureInfo.InvariantCulture) + "MHz");
			else
				_summaryData.Add(Resources.RL + " " + Resources.Margin + ",");
			if (worstMarginByRFType.ContainsKey(RFType.ACRN))
				_summaryData.Add(Resources.ACRN + " " + Resources.Margin + "," + worstMarginByRFType[RFType.ACRN].Margin?.ToString(CultureInfo.InvariantCulture) + "," + worstMarginByRFType[RFType.ACRN].Freq?.ToString(CultureInfo.InvariantCulture) + "MHz");
			else
				_summaryData.Add(Resources.ACRN + " " + Resources.Margin + ",");
			if (worstMarginByRFType.ContainsKey(RFType.ACRF))
				_summaryData.Add(Resources.ACRF + " " + Resources.Margin + "," + worstMarginByRFType[RFType.ACRF].Margin?.ToString(CultureInfo.InvariantCulture) + "," + worstMarginByRFType[RFType.ACRF].Freq?.ToString(CultureInfo.InvariantCulture) + "MHz");
			else
				_summaryData.Add(Resources.ACRF + " " + Resources.Margin + ",");

			if (worstMarginByRFType.ContainsKey(RFType.PSNEXT))
				_summaryData.Add(Resources.PSNEXT + " " + Resources.Margin + "," + worstMarginByRFType[RFType.PSNEXT].Margin?.ToString(CultureInfo.InvariantCulture) + "," + worstMarginByRFType[RFType.PSNEXT].Freq?.ToString(CultureInfo.InvariantCulture) + "MHz");
			else
				_summaryData.Add(Resources.PSNEXT + " " + Resources.Margin + ",");
			if (worstMarginByRFType.ContainsKey(RFType.PSACRN))
				_summaryData.Add(Resources.PSACRN + " " + Resources.Margin + "," + worstMarginByRFType[RFType.PSACRN].Margin?.ToString(CultureInfo.InvariantCulture) + "," + worstMarginByRFType[RFType.PSACRN].Freq?.ToString(CultureInfo.InvariantCulture) + "MHz");
			else
				_summaryData.Add(Resources.PSACRN + " " + Resources.Margin + ",");
			if (worstMarginByRFType.ContainsKey(RFType.PSACRF))
				_summaryData.Add(Resources.PSACRF + " " + Resources.Margin + "," + worstMarginByRFType[RFType.PSACRF].Margin?.ToString(CultureInfo.InvariantCulture) + "," + worstMarginByRFType[RFType.PSACRF].Freq?.ToString(CultureInfo.InvariantCulture) + "MHz");
			else
				_summaryData.Add(Resources.PSACRF + " " + Resources.Margin + ",");
			//Resistance info
			_summaryData.Add(Resources.DCLoopResistance + "," +
				((CuTestResult.DCResistanceResult.LR12 + CuTestResult.DCResistanceResult.LR36 + CuTestResult.DCResistanceResult.LR45 + CuTestResult.DCResistanceResult.LR78) * 0.25).ToString(CultureInfo.InvariantCulture) + ",," +
				(CuTestResult.DCResistanceResult.LR12).ToString(CultureInfo.InvariantCulture) + "," +
				(CuTestResult.DCResistanceResult.LR36).ToString(CultureInfo.InvariantCulture) + "," +
				(CuTestResult.DCResistanceResult.LR45).ToString(CultureInfo.InvariantCulture) + "," +
				(CuTestResult.DCResistanceResult.LR78).ToString(CultureInfo.InvariantCulture));

			// This row has no per-pair cells, unlike the loop resistance row above. The first
			// value is the mean of the four in-pair values (sum times 0.25), and the second is the
			// sum of the six between-pair values times 0.167. For example, six values of 1.0 give
			// 1.002.
			_summaryData.Add(Resources.DCUnbalancedResistanceInOrBetweenPair + "," +
				((CuTestResult.DCResistanceResult.UB12 + CuTestResult.DCResistanceResult.UB36 + CuTestResult.DCResistanceResult.UB45 + CuTestResult.DCResistanceResult.UB78) * 0.25).ToString(CultureInfo.InvariantCulture) + "," +
				((CuTestResult.DCResistanceResult.UB1236 + CuTestResult.DCResistanceResult.UB1245 + CuTestResult.DCResistanceResult.UB1278 + CuTestResult.DCResistanceResult.UB3645 + CuTestResult.DCResistanceResult.UB3678 + CuTestResult.DCResistanceResult.UB4578) * 0.167).ToString(CultureInfo.InvariantCulture)
				);

			// TCL and ELTCTL rows use the bare label without the margin word, but otherwise follow
			// the margin row layout.
			if (worstMarginByRFType.ContainsKey(RFType.TCL))
				_summaryData.Add(Resources.TCL + "," + worstMarginByRFType[RFType.TCL].Margin?.ToString(CultureInfo.InvariantCulture) + "," + worstMarginByRFType[RFType.TCL].Freq?.ToString(CultureInfo.InvariantCulture) + "MHz");
			else
				_summaryData.Add(Resources.TCL + ",");
			if (worstMarginByRFType.ContainsKey(RFType.ELTCTL))
				_summaryData.Add(Resources.ELTCTL + "," + worstMarginByRFType[RFType.ELTCTL].Margin?.ToString(CultureInfo.InvariantCulture) + "," + worstMarginByRFType[RFType.ELTCTL].Freq?.ToString(CultureInfo.InvariantCulture) + "MHz");
			else
				_summaryData.Add(Resources.ELTCTL + ",");
			// Column header row for the plot section that follows. It starts with an empty cell,
			// and the commas after each label set where the next label falls. For example,
			// InsertionLoss sits in the second cell, and ReturnLoss@Main sits five cells later.
			_summaryData.Add("," + Resources.InsertionLoss + ",,,,," + Resources.ReturnLoss + "@" + Resources.Main + ",,,,," + Resources.ReturnLoss + "@" + Resources.Remote + ",,,," + Resources.NEXT + "@" + Resources.Main + ",,,,,,," + Resources.NEXT + "@" + Resources.Remote + ",,,,,," + Resources.PSNEXT + "@" + Resources.Main + ",,,,," + Resources.PSNEXT + "@" + Resources.Remote + ",,,," + Resources.ACRF + "@" + Resources.Main + ",,,,,,,,,,,,," + Resources.ACRF + "@" + Resources.Remote + ",,,,,,,,,,,," + Resources.PSACRF + "@" + Resources.Main + ",,,,," + Resources.PSACRF + "@" + Resources.Remote + ",,,," + Resources.ACRN + "@" + Resources.Main + ",,,,,,," + Resources.ACRN + "@" + Resources.Remote + ",,,,,," + Resources.PSACRN + "@" + Resources.Main + ",,,,," + Resources.PSACRN + "@" + Resources.Remote + ",,,," + Resources.TCL + "@" + Resources.Main + ",,,,," + Resources.TCL + "@" + Resources.Remote + ",,,," + Resources.ELTCTL + "@" + Resources.Main + ",,,,," + Resources.ELTCTL + "@" + Resources.Remote + ",,,,");
		}

		/// <summary>
		/// Get worst margin from RF worst margin list
		/// </summary>
		/// <param name="rFWorstMargins"></param>
		/// <returns></returns>
		private CuRFWorstMargin GetWorstMargin(List<CuRFWorstMargin> rFWorstMargins)
		{
			// The sentinel starts at double.MaxValue with Freq left at its default, and it is what
			// an empty list returns.
			var lrfmin = new CuRFWorstMargin()
			{
				Margin = double.MaxValue
			};
			foreach (var item in rFWorstMargins)
			{
				// A candidate replaces the current choice only if its Margin has a value and is
				// strictly lower, so ties keep the earliest. Margins 3.2, -1.5, -1.5 yield the
				// first -1.5 entry.
				if (lrfmin.Margin > item.Margin && item.Margin.HasValue && lrfmin.Margin.HasValue)
					lrfmin = item;
			}
			// Returns either the sentinel or the list entry itself that held the lowest margin.
			return lrfmin;
		}

		/// <summary>
		/// Get Total Worst margin
		/// </summary>
		/// <returns></returns>
		private double GetTotalWorstMargin()
		{
			// Uses each result's own WorstMargin property, not the pair-filtered candidates built
			// in GenerateHeaderData.
			var lWorstMargin = double.MaxValue;
			foreach (var item in CuTestResult.RFResults)
			{
				// Only results with a limit count, locators and impedance left out, as in the copper
				// viewer. Returns double.MaxValue when no result counts.
				if (item.LimitTotalPts != 0 && item.RFType != RFType.RLLocator && item.RFType != RFType.NEXTLocator && item.RFType != RFType.ShieldLocator && item.RFType != RFType.Impedance && lWorstMargin > item.WorstMargin)
					lWorstMargin = item.WorstMargin;
			}
			// The strictly-lower test makes the result the smallest WorstMargin among counted
			// results, however they are ordered.
			return lWorstMargin;
		}
	}
}
