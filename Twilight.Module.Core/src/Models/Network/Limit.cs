/*
 * Stores the settings a network test ran with, as one row linked one-to-one to its NwTestResult.
 * The settings are the discovery mode and time, the Google and MSN ping counts, the VLAN and
 * switch test times and switch protocol, four enable flags and a version string.
 */
using System;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Twilight.Module.Core.Models.Network
{
    #region Limit Class 정의
    public class Limit
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(NwTestResult))]
        public int NwTestResultId { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public NwTestResult NwTestResult { get; set; }

        public NetworkDiscMode NetworkDiscMode { get; set; }
        /// <summary>
        /// The times and counts are unsigned 32-bit values. SQLite stores them in its 64-bit
        /// integer column type, so the full range fits.
        /// </summary>
        public UInt32 NetworkDiscTime { get; set; }
        public UInt32 GooglePingCount { get; set; }
        public UInt32 MSNPingCount { get; set; }
        public UInt32 VLanTestTime { get; set; }
        public UInt32 SwitchTestTime { get; set; }
        public SwitchTestProtocol SwitchTestProtocol { get; set; }
        public bool EnableGooglePingTest { get; set; }
        public bool EnableMSNPingTest { get; set; }
        public bool EnableVLanTest { get; set; }
        public bool EnableSwitchTest { get; set; }
        public string Version { get; set; }
    }
    #endregion
}
