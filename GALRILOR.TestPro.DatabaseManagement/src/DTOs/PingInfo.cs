/*
 * Serializable ping outcome behind IPingInformation for one Host, with a verdict, an enable flag,
 * and packet counts and times all held as strings.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class PingInfo : Interface.Network.IPingInformation
    {
        public Host Host { get; set; }

        public ResultType Result { get; set; }

        public string HostName { get; set; }

        /// <summary>
        /// The packet figures are strings, so callers must parse them before doing arithmetic, and
        /// a missing value is null rather than 0.
        /// </summary>
        public string PackateSize { get; set; }

        public string PackateSend { get; set; }

        public string PackateReceived { get; set; }
        
        public string PackateLoss { get; set; }

        public string CurResponseTime { get; set; }

        public string AverageTime { get; set; }

        public string MinTime { get; set; }

        public string MaxTime { get; set; }
        
        public bool Enable { get; set; }
    }
}
