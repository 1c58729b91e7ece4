/*
 * Serializable OTDR limit behind IOTDRLimit, with name, standard and grade plus total, connector
 * and splice loss limits as doubles; OTDRTestResult refers to it through IOTDRLimit.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class OTDRTestLimit : Interface.OTDR.IOTDRLimit
    {
        public OTDRTestLimit()
        {

        }

        public string Name { get; set; }

        public string Standard { get; set; }

        public FiberPerformanceGrade PerformanceGrade { get; set; }

        public double TotalLossLimit { get; set; }

        public double ConnectorLossLimit { get; set; }

        public double SpliceLossLimit { get; set; }
    }
}
