/*
 * Stores one VLAN seen during a VLAN test, by id and frame name as text. It belongs many-to-one to
 * VLanInfo through VLanInfoId.
 */
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Twilight.Module.Core.Models;

namespace Twilight.Module.Core.Models.Network
{
    #region VLanIds Class 정의
    public class VLanIds
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(VLanInfo))]
        public int VLanInfoId { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public VLanInfo VLanInfo { get; set; }
        public string VLanIdName { get; set; }
        public string FrameName { get; set; }
    }
    #endregion
}
