/*
 * Stores the network discovery result of a network test. It is linked one-to-one to NwTestResult
 * and owns four cascading lists of found servers, devices, switches/routers and Testpros. Each
 * list item points back with a NetDiscInfoId key. Connection, link, port and interface are kept as
 * text next to the verdict.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Twilight.Module.Core.Models.Network
{
    #region NetDiscInfo Class 정의
    public class NetDiscInfo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(NwTestResult))]
        public int NwTestResultId { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public NwTestResult NwTestResult { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<Servers> Servers { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<Devices> Devices { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SwitchRouters> SwitchRouters { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<Testpros> Testpros { get; set; }

        public ResultType ResultType { get; set; }
        public string NetorkConnection { get; set; }
        public string LinkStatus { get; set; }
        public string Port { get; set; }
        public string CurrentInterface { get; set; }
        /// <summary>
        /// These four counts are stored as their own columns. Nothing here keeps them equal to the
        /// lengths of the matching lists, so whoever fills a list must also set its count.
        /// </summary>
        public int ServerCount { get; set; }
        public int DeviceCount { get; set; }
        public int SwitchRouterCount { get; set; }
        public int TestProCount { get; set; }
    }
    #endregion
}
