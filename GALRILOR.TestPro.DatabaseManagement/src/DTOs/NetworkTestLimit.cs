/*
 * Serializable network test settings behind INetworkTestLimit, with a discovery mode, uint times
 * and ping counts, a switch test protocol and one enable flag per test.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class NetworkTestLimit : Interface.Network.INetworkTestLimit
    {
        public NetworkTestLimit()
        {

        }

        public NetworkDiscMode NetworkDiscMode { get; set; }

        /// <summary>
        /// All times and counts are uint, so negative values cannot be stored; left unset they are
        /// 0.
        /// </summary>
        public uint NetworkDiscTime { get; set; }

        public uint GooglePingCount { get; set; }

        public uint MSNPingCount { get; set; }

        public uint VLanTestTime { get; set; }

        public uint SwitchTestTime { get; set; }

        public SwitchTestProtocol SwitchTestProtocol { get; set; }

        /// <summary>
        /// Each enable flag is stored apart from its count or time, so a test can be switched off
        /// while its settings are kept.
        /// </summary>
        public bool EnableGooglePingTest { get; set; }

        public bool EnableMSNPingTest { get; set; }

        public bool EnableVLanTest { get; set; }

        public bool EnableSwitchTest { get; set; }
    }
}
