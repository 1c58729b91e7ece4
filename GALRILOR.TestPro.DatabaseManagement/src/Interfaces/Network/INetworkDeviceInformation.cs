/*
 * Contract for a local network configuration report: a result, then host name, MAC address, IP,
 * subnet, gateway, DNS domain and server, DHCP server, lease time, network speed, duplex and
 * auto-negotiation. Every field except the result is a string.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Network
{
    public interface INetworkDeviceInformation
    {
        ResultType Result { get; set; }
        string HostName { get; set; }
        string MacAddress { get; set; }
        string IP { get; set; }
        string Subnet { get; set; }
        string Gateway { get; set; }
        string DNSDomain { get; set; }
        string DNSServer { get; set; }
        string DHCPServer { get; set; }
        string LeaseTime { get; set; }
        string NetworkSpeed { get; set; }
        string Duplex { get; set; }
        string AutoNeg { get; set; }
    }
}
