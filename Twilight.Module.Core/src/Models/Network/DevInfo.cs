/*
 * Holds the device and network settings reported in one network test, linked one-to-one to
 * NwTestResult through NwTestResultId, with a ResultType for the outcome.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace Twilight.Module.Core.Models.Network
{
    public class DevInfo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(NwTestResult))]
        public int NwTestResultId { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public NwTestResult NwTestResult { get; set; }

        public ResultType ResultType { get; set; }
        public string HostName { get; set; }
        /// <summary>
        /// Addresses, lease time, speed, duplex and auto-negotiation are all kept as raw strings,
        /// so nothing here parses or checks them on save or load.
        /// </summary>
        public string MacAddress { get; set; }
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
