/*
 * Builds the pass/fail limit curves for a copper CAT 6A channel test, one value per sweep point,
 * and exposes them with fixed scalar limits through ILimitProvider. InitLimit must run before
 * GetRFLimits or GetInfoLimits is read: it replaces both collections, keeps the sweep array, then
 * runs each Generate method in turn. Each Generate method reads the first NoPoints entries of that
 * array, multiplies each by 0.001 to get the MHz value its formula uses, and stores the finished
 * list under one RFType key. TCL and ELTCTL are also listed in GetInfoLimits after their curves
 * are built.
 */
using System;
using System.Collections.Generic;
using Twilight.Module.Core.Models.Copper;

namespace Twilight.Module.Core.Recertification
{
    public class CAT6ACHLimitProvider : ILimitProvider
    {
        /// <summary>
        /// Set by InitLimit and read by every Generate method; it must hold at least NoPoints
        /// entries or the loops throw IndexOutOfRangeException.
        /// </summary>
        private int[] _sweepFreq;

        public virtual void InitLimit(int[] sweepFreq)
        {
            // Fresh collections on every call keep a second InitLimit from throwing on
            // Dictionary.Add with a key that is already present.
            GetRFLimits = new Dictionary<RFType, List<double>>();
            GetInfoLimits = new List<RFType>();

            _sweepFreq = sweepFreq;

            GenerateIL();
            GenerateRL();
            GenerateNEXT();
            GeneratePSNEXT();
            GenerateACRF();
            GeneratePSACRF();
            GenerateTCL();
            GenerateELTCTL();

            GetInfoLimits.Add(RFType.TCL);
            GetInfoLimits.Add(RFType.ELTCTL);
        }

        public Dictionary<RFType, List<double>> GetRFLimits { get; private set; }
        public List<RFType> GetInfoLimits { get; private set; }

        public virtual string Name { get { return "CAT 6A Channel"; } }
        public string Standard { get { return "TIA"; } }

        public CopperLimitGrade LimitGrade { get { return CopperLimitGrade.Limit_CAT_6A; } }
        public CopperLimitInterface LimitInterface { get { return CopperLimitInterface.Limit_Channel; } }
        /// <summary>
        /// Loop bound for every curve except ELTCTL, which can stop earlier.
        /// </summary>
        public int NoPoints { get { return 1027; } }
        public double GetLoopResistanceLimit { get { return 25.0; } }
        public double GetUBResistanceLimit { get { return 0.2; } }
        public double GetUBResistanceP2PLimit { get { return 0.2; } }

        /// <summary>
        /// Virtual so CAT6ACHPlusLimitProvider can switch unbalanced-resistance checking on.
        /// </summary>
        public virtual bool IsUBResistanceApply { get { return false; } }

        private void GenerateIL()
        {
            List<double> listValues = new List<double>();
            for (int i = 0; i < NoPoints; i++)
            {
                double FreqinMhz = _sweepFreq[i] * 0.001;
                // Example at 100 MHz: sqrt is 10, so 1.05 × (18.2 + 0.91 + 0.025) + 0.8 ≈ 20.89
                // dB. At 1 MHz the result is about 2.26, which the floor below raises to 3.
                double limitValue = 1.05 * ((1.82 * Math.Sqrt(FreqinMhz)) + (0.0091 * FreqinMhz) + (0.25 / Math.Sqrt(FreqinMhz))) + 0.08 * Math.Sqrt(FreqinMhz);
                if (limitValue < 3)
                { limitValue = 3; }

                listValues.Add(limitValue);
            }

            GetRFLimits.Add(RFType.IL, listValues);
        }

        private void GenerateRL()
        {
            List<double> listValues = new List<double>();
            for (int i = 0; i < NoPoints; i++)
            {
                double FreqinMhz = _sweepFreq[i] * 0.001;
                double limitValue;
                // The bands join without a step: at 40 MHz both formulas give about 16.0, and at
                // 398.1 MHz 32 − 10·log10 gives about 6.0, the constant used above it. At 100 MHz
                // the limit is 12 dB.
                if (FreqinMhz < 10)
                { limitValue = 19.0; }
                else if (FreqinMhz < 40)
                { limitValue = 24.0 - 5.0 * Math.Log10(FreqinMhz); }
                else if (FreqinMhz < 398.1)
                { limitValue = 32.0 - 10.0 * Math.Log10(FreqinMhz); }
                else
                { limitValue = 6.0; }

                listValues.Add(limitValue);
            }

            GetRFLimits.Add(RFType.RL, listValues);
        }

        private void GenerateNEXT()
        {
            List<double> listValues = new List<double>();
            for (int i = 0; i < NoPoints; i++)
            {
                double FreqinMhz = _sweepFreq[i] * 0.001;
                double limitValue;
                if (FreqinMhz < 330)
                {
                    // Combines two terms in linear power and converts the sum back to dB. At 100
                    // MHz both log terms are 0, so the result is −20·log10(10^−2.215 + 2·10^−2.7)
                    // ≈ 39.9 dB.
                    limitValue = -20.0 * Math.Log10(Math.Pow(10.0, (44.3 - 15 * Math.Log10(FreqinMhz / 100)) / (-20.0)) + (2.0 * Math.Pow(10.0, (54.0 - 20.0 * Math.Log10(FreqinMhz / 100)) / (-20.0))));
                }
                else
                {
                    limitValue = 31.0 - 27.15 * Math.Log10(FreqinMhz / 330);
                }
                // Low frequencies give large values, so the curve is capped at 65.
                if (limitValue >= 65.0)
                { limitValue = 65.0; }

                listValues.Add(limitValue);

            }

            GetRFLimits.Add(RFType.NEXT, listValues);
        }

        private void GeneratePSNEXT()
        {
            List<double> listValues = new List<double>();
            for (int i = 0; i < NoPoints; i++)
            {
                double FreqinMhz = _sweepFreq[i] * 0.001;
                double limitValue;
                if (FreqinMhz < 330)
                {
                    limitValue = -20.0 * Math.Log10(Math.Pow(10.0, (42.3 - 15 * Math.Log10(FreqinMhz / 100)) / (-20.0)) + (2.0 * Math.Pow(10.0, (50.0 - 20.0 * Math.Log10(FreqinMhz / 100)) / (-20.0))));
                }
                else
                {
                    // Above 330 MHz the curve is a straight line in log frequency that starts from
                    // 28 dB.
                    limitValue = 28.0 - 26.43 * Math.Log10(FreqinMhz / 330);
                }
                if (limitValue >= 62.0)
                { limitValue = 62.0; }

                listValues.Add(limitValue);

            }

            GetRFLimits.Add(RFType.PSNEXT, listValues);
        }

        private void GenerateACRF()
        {
            List<double> listValues = new List<double>();
            for (int i = 0; i < NoPoints; i++)
            {
                double FreqinMhz = _sweepFreq[i] * 0.001;
                // Same power-sum form as NEXT, with a factor of 4 on the second term. At 100 MHz:
                // −20·log10(10^−1.39 + 4·10^−2.155) ≈ 23.3 dB.
                double limitValue = -20.0 * Math.Log10(Math.Pow(10.0, (27.8 - 20 * Math.Log10(FreqinMhz / 100)) / (-20.0)) + (4.0 * Math.Pow(10.0, (43.1 - 20.0 * Math.Log10(FreqinMhz / 100)) / (-20.0))));
                if (limitValue >= 65.0)
                { limitValue = 65.0; }

                listValues.Add(limitValue);

            }

            GetRFLimits.Add(RFType.ACRF, listValues);
        }

        private void GeneratePSACRF()
        {
            List<double> listValues = new List<double>();
            for (int i = 0; i < NoPoints; i++)
            {
                double FreqinMhz = _sweepFreq[i] * 0.001;
                double limitValue = -20.0 * Math.Log10(Math.Pow(10.0, (24.8 - 20 * Math.Log10(FreqinMhz / 100)) / (-20.0)) + (4.0 * Math.Pow(10.0, (40.1 - 20.0 * Math.Log10(FreqinMhz / 100)) / (-20.0))));
                if (limitValue >= 62.0)
                { limitValue = 62.0; }

                listValues.Add(limitValue);

            }

            GetRFLimits.Add(RFType.PSACRF, listValues);
        }

        private void GenerateTCL()
        {
            List<double> listValues = new List<double>();
            for (int i = 0; i < NoPoints; i++)
            {
                double FreqinMhz = _sweepFreq[i] * 0.001;
                // The cap at 40 applies up to about 4.64 MHz, where 15·log10(f) reaches 10. At 100
                // MHz the limit is 20 dB.
                double limitValue = 50.0 - 15 * Math.Log10(FreqinMhz);
                if (limitValue >= 40.0)
                { limitValue = 40.0; }

                listValues.Add(limitValue);

            }

            GetRFLimits.Add(RFType.TCL, listValues);
        }

        private void GenerateELTCTL()
        {
            List<double> listValues = new List<double>();
            for (int i = 0; i < NoPoints; i++)
            {
                double FreqinMhz = _sweepFreq[i] * 0.001;
                double limitValue = 30.0 - 20 * Math.Log10(FreqinMhz);
                // The loop ends at the first point above 30 MHz, so this list can be shorter than
                // NoPoints. Any later points at or below 30 MHz are also dropped. At 30 MHz the
                // last value is about 0.46 dB.
                if (FreqinMhz > 30)
                    break;

                listValues.Add(limitValue);

            }

            GetRFLimits.Add(RFType.ELTCTL, listValues);
        }
    }
}
