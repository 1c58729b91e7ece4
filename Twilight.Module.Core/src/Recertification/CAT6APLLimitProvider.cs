/*
 * Builds the CAT 6A permanent-link limit curves over the same 1027 sweep points and in the same
 * way as the channel provider, but with link formulas. Only IL, RL, NEXT, PSNEXT, ACRF and PSACRF
 * are generated. GetInfoLimits is created empty and stays empty. Its members are not virtual, so
 * no subclass can change the name or the resistance flag.
 */
using System;
using System.Collections.Generic;
using Twilight.Module.Core.Models.Copper;

namespace Twilight.Module.Core.Recertification
{
    public class CAT6APLLimitProvider : ILimitProvider
    {
        private int[] _sweepFreq;

        /// <summary>
        /// Must run before the limit collections are read. Each call replaces both collections, so
        /// calling it again with another sweep array does not hit duplicate keys.
        /// </summary>
        public void InitLimit(int[] sweepFreq)
        {
            GetRFLimits = new Dictionary<RFType, List<double>>();
            GetInfoLimits = new List<RFType>();

            _sweepFreq = sweepFreq;

            GenerateIL();
            GenerateRL();
            GenerateNEXT();
            GeneratePSNEXT();
            GenerateACRF();
            GeneratePSACRF();
        }

        public Dictionary<RFType, List<double>> GetRFLimits { get; private set; }
        public List<RFType> GetInfoLimits { get; private set; }

        public string Name { get { return "CAT 6A Permanent Link"; } }
        public string Standard { get { return "TIA"; } }

        public CopperLimitGrade LimitGrade { get { return CopperLimitGrade.Limit_CAT_6A; } }
        public CopperLimitInterface LimitInterface { get { return CopperLimitInterface.Limit_Link; } }
        public int NoPoints { get { return 1027; } }
        public double GetLoopResistanceLimit { get { return 25.0; } }
        public double GetUBResistanceLimit { get { return 0.2; } }
        public double GetUBResistanceP2PLimit { get { return 0.2; } }

        public bool IsUBResistanceApply { get { return false; } }

        private void GenerateIL()
        {
            List<double> listValues = new List<double>();
            for (int i = 0; i < NoPoints; i++)
            {
                double FreqinMhz = _sweepFreq[i] * 0.001;
                // Example at 100 MHz: 16.98 + 0.819 + 0.025 + 0.15 ≈ 17.97 dB. Low frequencies are
                // raised to the floor of 3.
                double limitValue = 1.698 * Math.Sqrt(FreqinMhz)
                                  + 0.00819 * FreqinMhz
                                  + 0.25 / Math.Sqrt(FreqinMhz)
                                  + 0.00015 * Math.Pow(FreqinMhz, 1.5);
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
                // Below 3 MHz the limit rises toward 21, for example 21 + 4·log10(1/3) ≈ 19.1 at 1
                // MHz. Each band is 2 dB above the channel value, ending at 34 − 10·log10(398.1) ≈
                // 8.0.
                if (FreqinMhz < 3)
                { limitValue = 21.0 + 4.0 * Math.Log10(FreqinMhz / 3); }
                else if (FreqinMhz < 10)
                { limitValue = 21.0; }
                else if (FreqinMhz < 40)
                { limitValue = 26.0 - 5.0 * Math.Log10(FreqinMhz); }
                else if (FreqinMhz < 398.1)
                { limitValue = 34.0 - 10.0 * Math.Log10(FreqinMhz); }
                else
                { limitValue = 8.0; }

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
                if (FreqinMhz < 300)
                {
                    // The second term has no factor of 2 here, which lifts the result. At 100 MHz:
                    // −20·log10(10^−2.215 + 10^−2.7) ≈ 41.8 dB. The breakpoint is 300 MHz, not
                    // 330.
                    limitValue = -20.0 * Math.Log10(Math.Pow(10.0, (44.3 - 15 * Math.Log10(FreqinMhz / 100)) / (-20.0)) + (Math.Pow(10.0, (54.0 - 20.0 * Math.Log10(FreqinMhz / 100)) / (-20.0))));
                }
                else
                {
                    limitValue = 34.0 - 33.13 * Math.Log10(FreqinMhz / 300);
                }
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
                if (FreqinMhz < 300)
                {
                    limitValue = -20.0 * Math.Log10(Math.Pow(10.0, (42.3 - 15 * Math.Log10(FreqinMhz / 100)) / (-20.0)) + (Math.Pow(10.0, (50.0 - 20.0 * Math.Log10(FreqinMhz / 100)) / (-20.0))));
                }
                else
                {
                    limitValue = 31.4 - 34.44 * Math.Log10(FreqinMhz / 300);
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
                // The factor on the second term is 3, and the result has no cap. At 100 MHz this
                // gives about 24.2 dB.
                double limitValue = -20.0 * Math.Log10(Math.Pow(10.0, (27.8 - 20 * Math.Log10(FreqinMhz / 100)) / (-20.0)) + (3.0 * Math.Pow(10.0, (43.1 - 20.0 * Math.Log10(FreqinMhz / 100)) / (-20.0))));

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
                double limitValue = -20.0 * Math.Log10(Math.Pow(10.0, (24.8 - 20 * Math.Log10(FreqinMhz / 100)) / (-20.0)) + (3.0 * Math.Pow(10.0, (40.1 - 20.0 * Math.Log10(FreqinMhz / 100)) / (-20.0))));

                listValues.Add(limitValue);

            }

            GetRFLimits.Add(RFType.PSACRF, listValues);
        }
    }
}
