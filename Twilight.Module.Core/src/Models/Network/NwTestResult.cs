/*
 * Holds one network test as the root of its SQLite graph, tied to a general TestResult through
 * TestResultId. Each section is a cascading child whose own table holds the NwTestResultId key
 * back here: device info, discovery, VLAN, switch, internet speed, Wi-Fi and limits, plus a list
 * of ping results. A recursive insert, read or delete from this object reaches every section. The
 * network speed text and its verdict are the only scalar results kept directly on this row.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Twilight.Module.Core.Models.Network
{
    #region NwTestResult Class 정의
    public class NwTestResult
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(TestResult))]
        public int TestResultId { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public TestResult TestResult { get; set; }

        /// <summary>
        /// The one-to-one children have no key column on this class. SQLiteNetExtensions resolves
        /// each through NwTestResultId on the child type.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public DevInfo DevInfo { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public NetDiscInfo NetDiscInfo { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<PingInfo> PingInfos { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public VLanInfo VLanInfo { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public SwitchData SwitchData { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public IspeedData IspeedData { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public Wifi Wifi { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public Limit Limit { get; set; }

        public string NetworkSpeed { get; set; }
        public ResultType NetworkSpeedResultType { get; set; }
    }
    #endregion
}
