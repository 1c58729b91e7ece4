/*
 * Serializable fiber test result behind IFxTestResult that bundles measured values with the cable,
 * connector, limit, reference and wiremap records used, plus lists of network limits and loss
 * results. The constructor fills only the two lists, so every single-object reference starts null
 * and readers must check it before use.
 */
using System;
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class FxTestResult : Interface.IFxTestResult
    {
        /// <summary>
        /// Because this is const, its value is copied into any calling assembly at compile time, so
        /// changing it requires those callers to be rebuilt.
        /// </summary>
        public const double POF_THRESHOLD = 1;

        public FxTestResult()
        {
            // Each list is its own instance, so adding a loss result never touches the network
            // limits.
            this.INetworkLimits = new List<Interface.Fiber.IFxNetworkLimit>();
            this.ILossResults = new List<Interface.Fiber.IFxLossResult>();
        }

        public ResultType OverallResult { get; set; }

        public double Length { get; set; }

        public double Delay { get; set; }

        public double PoF { get; set; }

        public double Resistance { get; set; }

        public Interface.Fiber.IFxCable IFiberCable { get; set; }

        public Interface.Fiber.IFxConnector IFiberConnector { get; set; }

        public Interface.Fiber.IFxLimit IFiberLimit { get; set; }

        public Interface.Fiber.IFxReference IFiberReference { get; set; }
        
        public List<Interface.Fiber.IFxNetworkLimit> INetworkLimits { get; set; }
        
        public List<Interface.Fiber.IFxLossResult> ILossResults { get; set; }

        public Interface.Fiber.IFxWiremapResult IWiremapResult { get; set; }
    }
}
