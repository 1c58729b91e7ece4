/*
 * Serializable copper RF result behind ICuRFResult, with a verdict, RFType, sweep and limit point
 * counts, worst margin, pair count, local and remote margin, value and frequency arrays, and curve
 * and limit data.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class RFResult : Interface.Copper.ICuRFResult
    {
        public RFResult()
        {

        }

        public ResultType Result { get; set; }

        public RFType RFType { get; set; }

        public int TotalSweepPoints { get; set; }

        public double WorstMargin { get; set; }

        public int TotalLimitPoints { get; set; }

        /// <summary>
        /// Margin and value details are float arrays while their frequencies are int arrays; every
        /// array is null until assigned, and no lengths are checked here.
        /// </summary>
        public float[] LocalMarginDetail { get; set; }

        public float[] RemoteMarginDetail { get; set; }

        public int[] LocalMarginFreq { get; set; }

        public int[] RemoteMarginFreq { get; set; }

        public float[] LocalValueDetail { get; set; }

        public float[] RemoteValueDetail { get; set; }

        public int[] LocalValueFreq { get; set; }

        public int[] RemoteValueFreq { get; set; }
        
        /// <summary>
        /// These are jagged arrays, so each row may differ in length.
        /// </summary>
        public float[][] LocalData { get; set; }

        public float[][] RemoteData { get; set; }

        public float[] LimitData { get; set; }

        public short NoPairs { get; set; }
    }
}
