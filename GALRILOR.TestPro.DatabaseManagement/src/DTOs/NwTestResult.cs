/*
 * Serializable network test result behind INwTestResult that gathers the limits used, device
 * settings, discovery, ping, VLAN, switch, internet speed and WiFi records, along with a speed
 * string and a verdict. Only IPingInformations is created in the constructor; every other
 * reference is null until assigned.
 */
using System;
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class NwTestResult : Interface.INwTestResult
    {
        public NwTestResult()
        {
            // Starts as an empty list, so PingInfo entries can be added directly.
            this.IPingInformations = new List<Interface.Network.IPingInformation>();
        }

        public string NetworkSpeed { get; set; }

        public ResultType Result { get; set; }

        public Interface.Network.INetworkTestLimit INetworkTestLimit { get; set; }

        public Interface.Network.INetworkDeviceInformation INetworkDeviceInformation { get; set; }

        public Interface.Network.INetworkDiscInformation INetworkDiscInformation { get; set; }

        public List<Interface.Network.IPingInformation> IPingInformations { get; set; }

        public Interface.Network.IVLanInformation IVLanInformation { get; set; }

        public Interface.Network.ISwitchData ISwitchData { get; set; }

        public Interface.Network.IInternetSpeedData IInternetSpeedData { get; set; }

        public Interface.Network.IWiFi IWiFi { get; set; }
    }
}
