/*
 * One RF measurement of the kind in RFType, with its ResultType and WorstMargin. ICuTestResult
 * keeps a list of these.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper
{
    public interface ICuRFResult
    {
        ResultType Result { get; set; }
        RFType RFType { get; set; }
        short NoPairs { get; set; }
        int TotalSweepPoints { get; set; }
        double WorstMargin { get; set; }

        int TotalLimitPoints { get; set; }
        float[] LocalMarginDetail { get; set; }
        float[] RemoteMarginDetail { get; set; }

        /// <summary>
        /// Frequencies are held as int arrays, unlike the float detail arrays.
        /// </summary>
        int[] LocalMarginFreq { get; set; }
        int[] RemoteMarginFreq { get; set; }

        float[] LocalValueDetail { get; set; }
        float[] RemoteValueDetail { get; set; }

        int[] LocalValueFreq { get; set; }
        int[] RemoteValueFreq { get; set; }

        /// <summary>
        /// LocalData and RemoteData are jagged arrays, while LimitData is one flat array.
        /// </summary>
        float[][] LocalData { get; set; }
        float[][] RemoteData { get; set; }
        float[] LimitData { get; set; }
    }
}
