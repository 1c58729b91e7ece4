/*
 * Contract for network test settings: discovery mode and time, ping counts for two hosts, VLAN and
 * switch test durations, a switch test protocol, and enable flags.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Network
{
    public interface INetworkTestLimit
    {
        NetworkDiscMode NetworkDiscMode { get; set; }
        uint NetworkDiscTime { get; set; }

        uint GooglePingCount { get; set; }
        uint MSNPingCount { get; set; }
        uint VLanTestTime { get; set; }
        uint SwitchTestTime { get; set; }
        SwitchTestProtocol SwitchTestProtocol { get; set; }

        /// <summary>
        /// The Google ping, MSN ping, VLAN and switch settings above each pair with one of these
        /// enable flags.
        /// </summary>
        bool EnableGooglePingTest { get; set; }
        bool EnableMSNPingTest { get; set; }
        bool EnableVLanTest { get; set; }
        bool EnableSwitchTest { get; set; }
    }
}
