/*
 * Serializable copper wire result behind ICuWireResult, with a label, local and remote fault
 * distances and a list of Connection values.
 */
using System;
using System.Collections.Generic;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class WireResult : Interface.Copper.ICuWireResult
    {
        public WireResult()
        {

        }

        public string Label { get; set; }

        public double LocalFaultDistance { get; set; }

        public double RemoteFaultDistance { get; set; }

        /// <summary>
        /// Null until assigned, unlike WireData, whose constructor creates its list.
        /// </summary>
        public List<Connection> ConnectingWires { get; set; }
    }
}
