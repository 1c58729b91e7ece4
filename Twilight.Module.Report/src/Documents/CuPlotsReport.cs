/*
 * Builds a CSV of copper plot data: row 0 holds the column headers and each later row holds one
 * sweep frequency point. GeneratePlotData first lets AddFreq create every row, then the IL and
 * per-parameter steps append their limit and pair columns to those same rows by index. Inside each
 * step, Parallel.For gives each iteration its own row, so no two threads write the same string.
 * The order of the step calls sets the column order, so header and data stay aligned.
 */
namespace Twilight.Module.Report.Documents
{
    #region usings

    using Twilight.Infrastructure;
    using Twilight.Infrastructure.Converters;
    using Twilight.Infrastructure.Globalization;
    using Twilight.Module.Core.Models;
    using Twilight.Module.Core.Models.Copper;

    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    #endregion

    public class CuPlotsReport : ICSVPage
    {
        /// <summary>
        /// Used only for the IL header names, one per pair from 0 to 3.
        /// </summary>
        private readonly EnumDescriptionTypeConverter<PairWise> pairwiseConverter = new EnumDescriptionTypeConverter<PairWise>();

        /// <summary>
        /// Index 0 is the header row and index i + 1 is sweep point i. The list is rebuilt on every
        /// GeneratePlotData call.
        /// </summary>
        protected List<string> _plotData;

        public CuTestResult CuTestResult { get; set; }

        /// <summary>
        /// Every row ends with a trailing comma, because each step appends "value," pieces.
        /// </summary>
        public virtual ICSVPage CreateContent(StreamWriter document)
        {
            this.GeneratePlotData();
            foreach (string str in this._plotData)
            {
                document.WriteLine(str);
            }

            return this;
        }

        protected void GeneratePlotData()
        {
            this._plotData = new List<string>();

            // Must run first: the later steps index into the rows it creates, and on an empty list
            // they would throw ArgumentOutOfRangeException.
            this.AddFreq();

            this.AddIL();

            // The last argument is how many enum values, counted from 0 upward, become columns for
            // each side. For RL, 4 gives 1 limit + 4 local + 4 remote = 9 columns.
            this.AddParameter<PairWise>(RFType.RL, Resources.RL, 4);

            this.AddParameter<PairCombo>(RFType.NEXT, Resources.NEXT, 6);

            this.AddParameter<PairWise>(RFType.PSNEXT, Resources.PSNEXT, 4);

            this.AddParameter<PairComboACRF>(RFType.ACRF, Resources.ACRF, 12);

            this.AddParameter<PairWise>(RFType.PSACRF, Resources.PSACRF, 4);

            this.AddParameter<PairCombo>(RFType.ACRN, Resources.ACRN, 6);

            this.AddParameter<PairWise>(RFType.PSACRN, Resources.PSACRN, 4);

            this.AddParameter<PairWise>(RFType.TCL, Resources.TCL, 4);

            this.AddParameter<PairWise>(RFType.ELTCTL, Resources.ELTCTL, 4);
        }

        /// <summary>
        /// Unlike AddParameter, IL adds only local pair data (false), so it writes 1 limit column
        /// and 4 pair columns.
        /// </summary>
        protected void AddIL()
        {
            this._plotData[0] += Resources.IL + " " + Resources.Limit + " (dB),";

            for (int index = 0; index < 4; ++index)
            {
                this._plotData[0] += Resources.IL + "-" + this.pairwiseConverter.GetDescription((PairWise)index) + ",";
            }

            // Single throws if there is no IL result, or more than one.
            var rfResult = this.CuTestResult.RFResults.Single(result => result.RFType == RFType.IL);

            var limit = rfResult.GetLimitData();
            var localPairsData = rfResult.GetPairsData<PairWise>(false, 4);

            Parallel.For(0, this.CuTestResult.TotalSweepFreqPts, idx =>
            {
                // The limit may have fewer points than the sweep. For example, with 3 limit points
                // and 5 sweep points, rows 4 and 5 get "-".
                this._plotData[idx + 1] += (idx < limit.Count ? limit[idx].Y.ToString(CultureInfo.InvariantCulture) : "-") + ",";

                for (int iPair = 0; iPair < 4; ++iPair)
                {
                    // There is no length check here, so each pair series needs at least
                    // TotalSweepFreqPts points.
                    this._plotData[idx + 1] += localPairsData[(PairWise)iPair][idx].Y.ToString(CultureInfo.InvariantCulture) + ",";
                }
            });
        }

        protected void AddParameter<T>(RFType rfType, string name, int maxData) where T : struct
        {
            var converter = new EnumDescriptionTypeConverter<T>();

            this._plotData[0] += name + " " + Resources.Limit + " (dB),";

            for (int index = 0; index < maxData; ++index)
            {
                // Casting through object unboxes the int as T. This only works when T is an enum
                // with an int underlying type; any other T throws InvalidCastException.
                this._plotData[0] += name + "-L-" + converter.GetDescription((T)(object)index) + ",";
            }

            for (int index = 0; index < maxData; ++index)
            {
                this._plotData[0] += name + "-R-" + converter.GetDescription((T)(object)index) + ",";
            }

            var rfResult = this.CuTestResult.RFResults.Single(result => result.RFType == rfType);

            var limit = rfResult.GetLimitData();
            var localPairsData = rfResult.GetPairsData<T>(false, maxData);
            var remotePairsData = rfResult.GetPairsData<T>(true, maxData);

            // The two pair loops run in sequence within each iteration, so each row keeps the
            // header order: limit, then all local columns, then all remote columns.
            Parallel.For(0, this.CuTestResult.TotalSweepFreqPts, idx =>
            {
                this._plotData[idx + 1] += (idx < limit.Count ? limit[idx].Y.ToString(CultureInfo.InvariantCulture) : "-") + ",";


                for (int iPair = 0; iPair < maxData; ++iPair)
                {
                    this._plotData[idx + 1] += localPairsData[(T)(object)iPair][idx].Y.ToString(CultureInfo.InvariantCulture) + ",";
                }

                for (int iPair = 0; iPair < maxData; ++iPair)
                {
                    this._plotData[idx + 1] += remotePairsData[(T)(object)iPair][idx].Y.ToString(CultureInfo.InvariantCulture) + ",";
                }
            });
        }

        protected void AddFreq()
        {
            this._plotData.Add(Resources.Frequency + "(MHz),");

            for (int index = 0; index < this.CuTestResult.TotalSweepFreqPts; ++index)
            {
                // Scales each sweep value by 0.001 for the MHz column, so 250000 becomes 250. The
                // invariant culture keeps '.' as the decimal point, so a comma never splits a
                // number.
                this._plotData.Add((this.CuTestResult.SweepFreq[index] * 0.001).ToString(CultureInfo.InvariantCulture) + ",");
            }
        }
    }
}
