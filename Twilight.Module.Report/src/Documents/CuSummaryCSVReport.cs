/*
 * Turns a copper test result into CSV text: one data row per call, with a column header row
 * written only once for a whole batch. CreateContent checks the static FirstShowHeader flag,
 * writes the header through WriteHeader, clears the flag, and then appends the row built by
 * WriteTestResult. WriteTestResult adds the fixed length, delay, skew and DC resistance columns,
 * then calls WriteRFMargin for the IL, RL and NEXT columns in the same order as the header.
 * TestResult must be set before CreateContent runs. The label/value lines built by
 * GenerateHeaderData use the same TestResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Twilight.Infrastructure.Converters;
using Twilight.Infrastructure.Globalization;
using Twilight.Module.Core.Models;
using Twilight.Module.Core.Models.Copper;

namespace Twilight.Module.Report.Documents
{
    public class CuSummaryCSVReport : ICSVPage
    {
        #region Fields

        /// <summary>
        /// Holds "label,value" lines built by GenerateHeaderData and stays null until that method
        /// runs.
        /// </summary>
        private List<string> _summaryData = null;

        #endregion
        /// <summary>
        /// Returns this so calls can be chained. Because FirstShowHeader is static, the caller sets
        /// it to true once before a batch; the first report then writes the header and later
        /// reports write only their rows.
        /// </summary>
        public ICSVPage CreateContent(StreamWriter document)
        {
            if (FirstShowHeader == true)
            {
                // Compares the bytes already in the base stream with the encoding's preamble
                // length. With a 3-byte UTF-8 preamble, a position of 3 means only the preamble is
                // there and one blank line is written. A larger position means earlier content
                // exists, so an extra blank line separates it.
                if (document.BaseStream.Position > document.Encoding.GetPreamble().Length)
                {
                    document.WriteLine();
                }
                document.WriteLine();
                WriteHeader(document);
                FirstShowHeader = false;
            }

            WriteTestResult(document);
            return this;
        }

        /// <summary>
        /// Shared by every instance, so clearing it in one report stops the header for all reports
        /// that follow.
        /// </summary>
        public static bool FirstShowHeader { get; set; }

        /// <summary>
        /// Builds "label,value" lines. The cable and connector lines list several values after one
        /// slash-joined label. The first SerialNo line takes the local device and the second the
        /// remote device. The overall worst margin gets a "dB" suffix.
        /// </summary>
        private void GenerateHeaderData()
        {
            _summaryData = new List<string>
            {
                $"{Resources.CableID},{TestResult.CuTestResult.TestResult.Label}",
                $"{Resources.OverallResult},{resultTypeConverter.GetDescription(TestResult.CuTestResult.TestResult.ResultType)}",
                $"{Resources.WorstMargin},{GetTotalWorstMargin().ToString()}dB",
                $"{Resources.CustomHeader},",
                $"{Resources.DateTime},{TestResult.CuTestResult.TestResult.TestTime.ToString()}",
                $"{Resources.Operator},{TestResult.CuTestResult.TestResult.Operator}",
                $"{Resources.TestStandard},{TestResult.CuTestResult.CopperLimit.Name}",
                $"{Resources.CableType}/{Resources.Manufacturer}/{Resources.Name}/{Resources.NVP},{TestResult.CuTestResult.CopperCable.CableType.ToString()},{TestResult.CuTestResult.CopperCable.Manufacturer},{TestResult.CuTestResult.CopperCable.Name},{TestResult.CuTestResult.CopperCable.NVP.ToString()}",
                $"{Resources.Connector}/{Resources.Manufacturer}/{Resources.Name},{TestResult.CuTestResult.CopperConnector.ConnectorType.ToString()},{TestResult.CuTestResult.CopperConnector.Manufacturer},{TestResult.CuTestResult.CopperConnector.Name}",
                $"{Resources.SWVersion},{TestResult.CuTestResult.TestResult.LocalDeviceInfo.SWVersion}",
                $"{Resources.Tester},{TestResult.CuTestResult.TestResult.LocalDeviceInfo.InstrumentType}",
                $"{Resources.SerialNo},{TestResult.CuTestResult.TestResult.LocalDeviceInfo.SerialNo}",
                $"{Resources.SerialNo},{TestResult.CuTestResult.TestResult.RemoteDeviceInfo.SerialNo}",
                $"{Resources.MainAdapter},{probeIDConverter.GetDescription(TestResult.CuTestResult.TestResult.LocalProbeInfo.ProbeID)}",
                $"{Resources.RemoteAdapter},{probeIDConverter.GetDescription(TestResult.CuTestResult.TestResult.RemoteProbeInfo.ProbeID)}"
            };
        }

        /// <summary>
        /// Returns the smallest WorstMargin over the RF results, skipping the DelayMargin, ILRef,
        /// ILDev and IRLRef types. For example, NEXT 3.2, RL 1.5 and ILRef -0.4 give 1.5, because
        /// ILRef is skipped. With no results of a counted type, double.MaxValue is returned
        /// unchanged.
        /// </summary>
        private double GetTotalWorstMargin()
        {
            double totalWorstMargin = double.MaxValue;

            foreach (var rfResult in TestResult.CuTestResult.RFResults)
            {
                if (rfResult.RFType != RFType.DelayMargin
                    && rfResult.RFType != RFType.ILRef
                    && rfResult.RFType != RFType.ILDev
                    && rfResult.RFType != RFType.IRLRef
                    && totalWorstMargin > rfResult.WorstMargin)
                {
                    totalWorstMargin = rfResult.WorstMargin;
                }                
            }
            return totalWorstMargin;
        }

        /// <summary>
        /// Column order must match the order in which WriteTestResult and WriteRFMargin add values:
        /// 4 identity columns, 20 length, delay, skew and DC columns, 4 IL, 8 RL and 12 NEXT, 48 in
        /// all.
        /// </summary>
        public void WriteHeader(StreamWriter document)
        {
            List<string> _headerData = new List<string>
            {
                $"{Resources.Label}",
                $"{Resources.MainAdapter}",
                $"{Resources.RemoteAdapter}",
                $"{Resources.Tester}",
                $"Length Pair 12",$"Length Pair 36",$"Length Pair 45",$"Length Pair 78",
                $"Delay Pair 12",$"Delay Pair 36",$"Delay Pair 45",$"Delay Pair 78",
                $"Delay Skew Pair 12",$"Delay Skew Pair 36",$"Delay Skew Pair 45",$"Delay Skew Pair 78",
                $"DC Loop Res Pair 12",$"DC Loop Res Pair 36",$"DC Loop Res Pair 45",$"DC Loop Res Pair 78",
                $"DC Res UnBal Pair 12",$"DC Res UnBal Pair 36",$"DC Res UnBal Pair 45",$"DC Res UnBal Pair 78",
                $"IL Margin Pair 12",$"IL Margin Pair 36",$"IL Margin Pair 45",$"IL Margin Pair 78",
                $"RL Margin Main Pair 12",$"RL Margin Remote Pair 12",$"RL Margin Main Pair 36",$"RL Margin Remote Pair 36",$"RL Margin Main Pair 45",$"RL Margin Remote Pair 45",$"RL Margin Main Pair 78",$"RL Margin Remote Pair 78",
                $"NEXT Margin Main Pair 1236",$"NEXT Margin Remote Pair 1236",$"NEXT Margin Main Pair 1245",$"NEXT Margin Remote Pair 1245",$"NEXT Margin Main Pair 1278",$"NEXT Margin Remote Pair 1278",
                $"NEXT Margin Main Pair 3645",$"NEXT Margin Remote Pair 3645",$"NEXT Margin Main Pair 3678",$"NEXT Margin Remote Pair 3678",$"NEXT Margin Main Pair 4578",$"NEXT Margin Remote Pair 4578",
            };
            document.WriteLine(String.Join(",",_headerData));
        }

        /// <summary>
        /// Builds the whole row in memory and writes it with one WriteLine. If any step throws, no
        /// partial line reaches the document.
        /// </summary>
        private void WriteTestResult(StreamWriter document)
        {
            // The label is free text, so it is escaped; the other values are numbers or
            // identifiers and are added as they are.
            List<string> content = new List<string> { EscapeCsv(TestResult.Label) };

            // Probe IDs are written with ToString, so the row shows the enum member names rather
            // than the descriptions used in GenerateHeaderData.
            content.Add(TestResult.LocalProbeInfo.ProbeID.ToString());
            content.Add(TestResult.RemoteProbeInfo.ProbeID.ToString());
            content.Add(TestResult.LocalDeviceInfo.InstrumentType);
            // Invariant culture keeps the decimal point as '.', so a comma decimal separator can't
            // split one value into two columns.
            content.Add(TestResult.CuTestResult.LengthResult.Data12.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.LengthResult.Data36.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.LengthResult.Data45.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.LengthResult.Data78.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DelayResult.Data12.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DelayResult.Data36.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DelayResult.Data45.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DelayResult.Data78.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DelayResult.DelaySkew12.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DelayResult.DelaySkew36.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DelayResult.DelaySkew45.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DelayResult.DelaySkew78.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DCResistanceResult.LR12.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DCResistanceResult.LR36.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DCResistanceResult.LR45.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DCResistanceResult.LR78.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DCResistanceResult.UB12.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DCResistanceResult.UB36.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DCResistanceResult.UB45.ToString(CultureInfo.InvariantCulture));
            content.Add(TestResult.CuTestResult.DCResistanceResult.UB78.ToString(CultureInfo.InvariantCulture));

            // Single throws InvalidOperationException unless exactly one IL result exists; the
            // same holds for RL and NEXT below. These three calls fix the IL, RL, NEXT column
            // order.
            WriteRFMargin(TestResult.CuTestResult.RFResults.Single(result => result.RFType == RFType.IL), content);

            WriteRFMargin(TestResult.CuTestResult.RFResults.Single(result => result.RFType == RFType.RL), content);

            WriteRFMargin(TestResult.CuTestResult.RFResults.Single(result => result.RFType == RFType.NEXT), content);

            document.WriteLine(String.Join(",", content));
        }

        /// <summary>
        /// Quotes a value only when it holds a comma, a double quote, CR or LF, and doubles each
        /// inner quote, so A,"B becomes "A,""B". A null value is returned as null, which
        /// String.Join writes as an empty field.
        /// </summary>
        internal static string EscapeCsv(string value)
        {
            if (value == null || value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Adds the fourth tuple item of each entry from GetWorstMarginData. Columns follow the key
        /// order of the false-flag dictionary, and the header assumes pairs 12, 36, 45, 78. The
        /// true-flag dictionary is indexed with those same keys, so a key missing from it throws
        /// KeyNotFoundException.
        /// </summary>
        private void WriteRFMargin(RFResult rfResult, List<string> content)
        {
            switch (rfResult.RFType)
            {
                // Any RF type other than IL, RL or NEXT adds no columns.
                default: return;
                case RFType.IL:
                {
                    // Requests 4 entries, one per pair, which gives the four IL Margin columns.
                    var worstMargin = rfResult.GetWorstMarginData<PairWise>(false, 4);

                    foreach (var pair in worstMargin.Keys)
                    {
                        content.Add($"{worstMargin[pair].Item4.ToString(CultureInfo.InvariantCulture)}");
                    }

                    break;
                }
                case RFType.RL:
                {
                    // The false call fills the Main columns and the true call fills the Remote
                    // columns. They are added in turn for each pair, giving 8 columns that match
                    // the header.
                    var worstMarginMain = rfResult.GetWorstMarginData<PairWise>(false, 4);
                    var worstMarginRemote = rfResult.GetWorstMarginData<PairWise>(true, 4);

                    foreach (var pair in worstMarginMain.Keys)
                    {
                        content.Add($"{worstMarginMain[pair].Item4.ToString(CultureInfo.InvariantCulture)}");
                        content.Add($"{worstMarginRemote[pair].Item4.ToString(CultureInfo.InvariantCulture)}");
                    }

                    break;
                }
                case RFType.NEXT:
                {
                    #region 注: Crosstalk worst margin data

                    // Requests 6 pair combinations; with main and remote values for each, this
                    // gives the 12 NEXT columns.
                    var worstMarginMain = rfResult.GetWorstMarginData<PairCombo>(false, 6);
                    var worstMarginRemote = rfResult.GetWorstMarginData<PairCombo>(true, 6);

                    foreach (PairCombo pairCombo in worstMarginMain.Keys)
                    {
                        content.Add($"{worstMarginMain[pairCombo].Item4.ToString(CultureInfo.InvariantCulture)}");
                        content.Add($"{worstMarginRemote[pairCombo].Item4.ToString(CultureInfo.InvariantCulture)}");
                    }
					#endregion

                    break;
                }
            }
        }

        /// <summary>
        /// The single source for every value the report writes.
        /// </summary>
        public TestResult TestResult { get; set; }

        /// <summary>
        /// Turns enum values into their description text for the adapter and overall result lines
        /// in GenerateHeaderData.
        /// </summary>
        private readonly EnumDescriptionTypeConverter<ProbeID> probeIDConverter = new EnumDescriptionTypeConverter<ProbeID>();

        private readonly EnumDescriptionTypeConverter<ResultType> resultTypeConverter = new EnumDescriptionTypeConverter<ResultType>();
    }
}
