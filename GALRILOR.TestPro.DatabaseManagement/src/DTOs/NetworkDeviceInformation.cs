/*
 * Serializable network settings record behind INetworkDeviceInformation, with a ResultType verdict
 * and strings for host name, addresses, DNS, DHCP, lease, speed, duplex and autonegotiation.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class NetworkDeviceInformation : Interface.Network.INetworkDeviceInformation
    {
        public ResultType Result { get; set; }
        
        public string HostName { get; set; }

        public string MacAddress { get; set; }

        /// <summary>
        /// Addresses are plain strings, so nothing here checks their format and any value is stored
        /// as given.
        /// </summary>
        public string IP { get; set; }

        public string Subnet { get; set; }
        
        public string Gateway { get; set; }

        public string DNSDomain { get; set; }

        public string DNSServer { get; set; }

        public string DHCPServer { get; set; }

        public string LeaseTime { get; set; }
        
        public string NetworkSpeed { get; set; }

        public string Duplex { get; set; }

        public string AutoNeg { get; set; }


    }
}
