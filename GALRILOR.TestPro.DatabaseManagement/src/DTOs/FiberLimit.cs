/*
 * Serializable fiber test limit behind IFxLimit, made of identifying strings, three enum selectors
 * and loss figures; nothing is computed here.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class FiberLimit : Interface.Fiber.IFxLimit
    {
        public FiberLimit()
        {

        }

        public string Name { get; set; }

        public string Standard { get; set; }

        public FiberPerformanceGrade PerformanceGrade { get; set; }

        public FiberLimitType LimitType { get; set; }

        public FiberConfiguration Configuration { get; set; }

        /// <summary>
        /// TotalLoss and LossPerKM each come as a numbered 1 and 2 pair of separate doubles, and
        /// the class keeps no link between them.
        /// </summary>
        public double TotalLoss1 { get; set; }

        public double TotalLoss2 { get; set; }

        public double LossPerKM1 { get; set; }

        public double LossPerKM2 { get; set; }

        /// <summary>
        /// Each int count sits beside a double loss of the same name, and any arithmetic combining
        /// them happens outside this class.
        /// </summary>
        public int NoConnectors { get; set; }

        public double ConnectorLoss { get; set; }

        public int NoSplices { get; set; }

        public double SpliceLoss { get; set; }

        public int NoEndConnectors { get; set; }

        public double EndConnectorLoss { get; set; }
    }
}
