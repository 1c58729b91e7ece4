/*
 * Serializable PoE measurement behind IPoEResult, recording whether a PSE was detected, its type,
 * allocated power, standard, class and cable pairing, and the measured voltage, current and power.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class PoEResult : Interface.Validator.IPoEResult
    {
        public PoEResult()
        {

        }

        public bool IsPseDetected { get; set; }

        public PSEType PSEType { get; set; }

        public double PSEAllocPwr { get; set; }

        public PoEStandard Standard { get; set; }

        public PDClass PDClass { get; set; }

        public PoECablePairing CablePairing { get; set; }

        public double Voltage { get; set; }

        public double Current { get; set; }

        public double Power { get; set; }
    }
}
