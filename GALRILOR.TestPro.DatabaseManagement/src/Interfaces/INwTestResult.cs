/*
 * Network test result that holds the speed as a string rather than a NetworkConnectionSpeed. It
 * also has a ResultType, the limit used, and device, disc, ping, VLAN, switch, internet speed and
 * WiFi data. Only the ping data is a list.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Network;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface INwTestResult
    {
        string NetworkSpeed { get; set; }
        ResultType Result { get; set; }
        INetworkTestLimit INetworkTestLimit { get; set; }
        INetworkDeviceInformation INetworkDeviceInformation { get; set; }
        INetworkDiscInformation INetworkDiscInformation { get; set; }
        List<IPingInformation> IPingInformations { get; set; }
        IVLanInformation IVLanInformation { get; set; }
        ISwitchData ISwitchData { get; set; }
        IInternetSpeedData IInternetSpeedData { get; set; }
        IWiFi IWiFi { get; set; }
    }
}
