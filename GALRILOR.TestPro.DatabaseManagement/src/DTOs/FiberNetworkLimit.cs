/*
 * Serializable fiber network limit behind IFxNetworkLimit; FxTestResult keeps a list of these.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class FiberNetworkLimit : Interface.Fiber.IFxNetworkLimit
    {
        public FiberNetworkLimit()
        {

        }

        public ResultType Result { get; set; }

        public string Name { get; set; }

        public string Standard { get; set; }

        /// <summary>
        /// Speed is free text rather than an enum, so any string is accepted.
        /// </summary>
        public string Speed { get; set; }

        public FiberPerformanceGrade PerformanceGrade { get; set; }

        /// <summary>
        /// The two loss limits are separate doubles that default to 0, as LengthLimit does.
        /// </summary>
        public double LossLimit1 { get; set; }

        public double LossLimit2 { get; set; }

        public double LengthLimit { get; set; }
    }
}
