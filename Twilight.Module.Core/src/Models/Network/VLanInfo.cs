/*
 * Groups the VLAN test results of a network test. It is linked one-to-one to NwTestResult and owns
 * a cascading list of VLanIds rows, along with a verdict and an enable flag.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Models.Network
{
    #region VLanInfo Class 정의
    public class VLanInfo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(NwTestResult))]
        public int NwTestResultId { get; set; }
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public NwTestResult NwTestResult { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<VLanIds> VLanIds { get; set; }

        public ResultType ResultType { get; set; }
        public bool Enable { get; set; }
        /// <summary>
        /// This count is stored apart from the VLanIds list. Nothing here keeps the two in
        /// agreement.
        /// </summary>
        public int VlanCount { get; set; }
    }
    #endregion
}
