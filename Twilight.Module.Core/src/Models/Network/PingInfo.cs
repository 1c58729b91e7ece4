/*
 * Stores one ping run of a network test as a row in a many-to-one list under NwTestResult. The row
 * holds the target host and its name, packet size and counts, loss, current, average, minimum and
 * maximum response times, an enable flag and a verdict.
 */
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Models.Network
{
    #region PingInfo Class 정의
    public class PingInfo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(NwTestResult))]
        public int NwTestResultId { get; set; }
        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public NwTestResult NwTestResult { get; set; }

        public Host Host { get; set; }
        public ResultType ResultType { get; set; }
        public string HostName { get; set; }
        /// <summary>
        /// Packet and timing figures are kept as text. SQL cannot compare or sum them as numbers
        /// without converting them first.
        /// </summary>
        public string PackateSize { get; set; }
        public string PackateSend { get; set; }
        public string PackateReceived { get; set; }
        public string PackateLoss { get; set; }
        public string CurResponseTime { get; set; }
        public string AverageTime { get; set; }
        public string MinTime { get; set; }
        public string MaxTime { get; set; }
        public bool Enable { get; set; }
    }
    #endregion
}
