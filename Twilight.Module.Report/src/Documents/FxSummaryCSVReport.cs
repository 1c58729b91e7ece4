/*
 * Writes fiber test results as CSV, one row per CreateContent call, with a header block before the
 * first row of a batch. The static FirstShowHeader flag is shared by all instances: the caller
 * sets it, the first call writes the header and clears it, and later calls write rows only.
 * WriteHeader and WriteTestResult must list their 15 columns in the same order. Loss values that
 * are not found are written as 0.
 */
namespace Twilight.Module.Report.Documents
{
    #region usings

    using Twilight.Infrastructure.Globalization;
    using Twilight.Module.Core.Models;
    using Twilight.Module.Core.Models.Fiber;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    #endregion

    public class FxSummaryCSVReport : ICSVPage
    {
        /// <summary>
        /// Static, so clearing it in one instance stops the header for every instance until it is
        /// set again.
        /// </summary>
        public static bool FirstShowHeader { get; set; }

        public ICSVPage CreateContent(StreamWriter document)
        {
            if (FirstShowHeader)
            {
                // A position past the byte-order mark means earlier output exists. The blank line separates the
                // new header block from it.
                if (document.BaseStream.Position > document.Encoding.GetPreamble().Length)
                {
                    document.WriteLine(); // add new line if there is previous information
                }
                this.WriteHeader(document);
                // Cleared after the header so the next results in the same file get only their
                // data row.
                FirstShowHeader = false;
            }

            this.WriteTestResult(document);

            return this;
        }

        public void WriteHeader(StreamWriter document)
        {
            // Each position here lines up with a value in WriteTestResult. Adding or moving a
            // column means changing both lists.
            List<string> headerList = new List<string> { Resources.Label, Resources.DateTime, Resources.Length, "Loss Limit W1", "Loss Limit W2", "Worst Margin W1", "Worst Margin W2" ,
                "Loss Fiber 1 W1 (M-> R)", "Loss Fiber 1 W2 (M-> R)", "Loss Fiber 2 W1 (R -> M)", "Loss Fiber 2 W2 (R -> M)", "Loss Fiber 1 W1 (R-> M)", "Loss Fiber 1 W2 (R-> M)", "Loss Fiber 2 W1 (M -> R)", "Loss Fiber 2 W2 (M -> R)" };
            document.WriteLine(string.Join(",", headerList));
        }

        private void WriteTestResult(StreamWriter document)
        {
            // Only the label is escaped. The numbers use the invariant culture so that their
            // decimal point can't be a comma, and TestTime uses its default ToString format.
            var resultList = new List<string>()
            { CuSummaryCSVReport.EscapeCsv(TestResult.Label),
              TestResult.TestTime.ToString(),
              TestResult.FxTestResult.Length.ToString(CultureInfo.InvariantCulture),
              TestResult.FxTestResult.FiberLimit.LossLimitW1.ToString(CultureInfo.InvariantCulture),
              TestResult.FxTestResult.FiberLimit.LossLimitW2.ToString(CultureInfo.InvariantCulture),
              TestResult.FxTestResult.GetWorstMargin(Wavelength.LowerLambda).ToString(CultureInfo.InvariantCulture),
              TestResult.FxTestResult.GetWorstMargin(Wavelength.HigherLambda).ToString(CultureInfo.InvariantCulture),
              this.GetLoss(FiberDirection.Direction1,Wavelength.LowerLambda, FiberWire.Fiber1).ToString(CultureInfo.InvariantCulture),
              this.GetLoss(FiberDirection.Direction1,Wavelength.HigherLambda, FiberWire.Fiber1).ToString(CultureInfo.InvariantCulture),
              this.GetLoss(FiberDirection.Direction1,Wavelength.LowerLambda, FiberWire.Fiber2).ToString(CultureInfo.InvariantCulture),
              this.GetLoss(FiberDirection.Direction1,Wavelength.HigherLambda, FiberWire.Fiber2).ToString(CultureInfo.InvariantCulture),
              this.GetLoss(FiberDirection.Direction2,Wavelength.LowerLambda, FiberWire.Fiber1).ToString(CultureInfo.InvariantCulture),
              this.GetLoss(FiberDirection.Direction2,Wavelength.HigherLambda, FiberWire.Fiber1).ToString(CultureInfo.InvariantCulture),
              this.GetLoss(FiberDirection.Direction2,Wavelength.LowerLambda, FiberWire.Fiber2).ToString(CultureInfo.InvariantCulture),
              this.GetLoss(FiberDirection.Direction2,Wavelength.HigherLambda, FiberWire.Fiber2).ToString(CultureInfo.InvariantCulture)
            };
            document.WriteLine(string.Join(",", resultList));
        }

        /// <summary>
        /// Must be set before CreateContent, because WriteTestResult and GetLoss read it without a
        /// null check.
        /// </summary>
        public TestResult TestResult { get; set; }

        /// <summary>
        /// SingleOrDefault gives 0 when no result matches the direction, wavelength and fiber, and
        /// throws when more than one matches. A missing result therefore looks the same as a
        /// measured loss of 0.
        /// </summary>
        private double GetLoss(FiberDirection direction, Wavelength lambda, FiberWire fiber)
        {
            var fiberLossResult = this.TestResult.FxTestResult.LossResults.SingleOrDefault(result => result.FiberDirection == direction && result.Wavelength == lambda && result.FiberWire == fiber);
            return fiberLossResult != null ? fiberLossResult.Loss : 0;
        }
    }
}
