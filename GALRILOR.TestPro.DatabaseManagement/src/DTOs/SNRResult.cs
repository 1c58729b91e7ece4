/*
 * Serializable SNR reading behind ISNRResult for one connection speed, with a connected flag, four
 * per-pair values and a limit.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class SNRResult : Interface.Validator.ISNRResult
    {
        public SNRResult()
        {

        }

        public NetworkConnectionSpeed ConnectionSpeed { get; set; }

        public bool IsConnected { get; set; }

        /// <summary>
        /// Each pair value is nullable, so a pair with no reading is null instead of 0, and readers
        /// must handle null.
        /// </summary>
        public double? PairA { get; set; }

        public double? PairB { get; set; }

        public double? PairC { get; set; }

        public double? PairD { get; set; }

        public double Limit { get; set; }
    }
}
