/*
 * Contract for a network discovery result: a result, network connection, link status, port and
 * current interface, plus four device lists.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Network
{
    public interface INetworkDiscInformation
    {
        ResultType Result { get; set; }
        string NetworkConnection { get; set; }
        string LinkStatus { get; set; }
        string Port { get; set; }
        string CurrentInterface { get; set; }

        /// <summary>
        /// All four lists hold the same device type; a device's category (servers, devices,
        /// switch/routers, testpros) is given only by the list that holds it.
        /// </summary>
        List<INetworkDevice> IServers { get; set; }
        List<INetworkDevice> IDevices { get; set; }
        List<INetworkDevice> ISwitchRouters { get; set; }
        List<INetworkDevice> ITestpros { get; set; }
    }
}
