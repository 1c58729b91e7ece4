/*
 * Holds a copper connector's name and manufacturer strings plus a connector type and performance
 * grade as a serializable data object behind ICuConnector; it has no behaviour, and both strings
 * start null until assigned.
 */
using System;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class CopperConnector : Interface.Copper.ICuConnector
    {
        public CopperConnector()
        {

        }

        public string Name { get; set; }

        public string Manufacturer { get; set; }

        public CopperConnectorType ConnectorType { get; set; }

        public PerformanceGrade PerformanceGrade { get; set; }
    }
}
