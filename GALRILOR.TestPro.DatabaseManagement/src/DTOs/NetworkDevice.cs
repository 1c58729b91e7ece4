/*
 * Serializable discovered device behind INetworkDevice holding Name and MacName strings;
 * NetDiscInfo's lists collect these.
 */
using System;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class NetworkDevice : Interface.Network.INetworkDevice
    {
        public NetworkDevice()
        {

        }

        public string Name { get; set; }

        public string MacName { get; set; }
    }
}
