/*
 * Serializable network discovery record behind INetworkDiscInformation, with a verdict,
 * connection, link, port and interface strings, and four device lists for servers, devices,
 * switches/routers and TestPro units. Each list entry is an INetworkDevice such as NetworkDevice.
 */
using System;
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class NetDiscInfo : Interface.Network.INetworkDiscInformation
    {
        public NetDiscInfo()
        {
            // Four separate List instances are built, so a device added to one category is not
            // seen in the others, and each list starts empty rather than null.
            this.IServers = new List<Interface.Network.INetworkDevice>();
            this.IDevices = new List<Interface.Network.INetworkDevice>();
            this.ISwitchRouters = new List<Interface.Network.INetworkDevice>();
            this.ITestpros = new List<Interface.Network.INetworkDevice>();
        }

        public ResultType Result { get; set; }

        public string NetworkConnection { get; set; }

        public string LinkStatus { get; set; }

        public string Port { get; set; }

        public string CurrentInterface { get; set; }

        public List<Interface.Network.INetworkDevice> IServers { get; set; }

        public List<Interface.Network.INetworkDevice> IDevices { get; set; }

        public List<Interface.Network.INetworkDevice> ISwitchRouters { get; set; }

        public List<Interface.Network.INetworkDevice> ITestpros { get; set; }
    }
}
