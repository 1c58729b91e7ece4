/*
 * Stores the Wi-Fi part of a network test as a row linked one-to-one to NwTestResult. It owns
 * three cascading lists of access point entries, channels and dBm readings. It also keeps the
 * SSID, dBm and channel as text, plus an enable flag and a verdict.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Twilight.Module.Core.Models.Network
{
    #region Wifi Class 정의
    public class Wifi
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(NwTestResult))]
        public int NwTestResultId { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public NwTestResult NwTestResult { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<Aps> Aps { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<ApChannels> ApChannels { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<ApDBMs> ApDBMs { get; set; }

        public string SsId { get; set; }
        public string DBM { get; set; }
        public string Channel { get; set; }
        public bool Enable { get; set; }
        public ResultType ResultType { get; set; }
        /// <summary>
        /// There is a single stored count for three lists. It is not derived from Aps, ApChannels
        /// or ApDBMs in this class, so code that fills them must set it.
        /// </summary>
        public int ApCount { get; set; }
    }
    #endregion
}
