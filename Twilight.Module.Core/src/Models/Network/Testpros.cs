/*
 * Stores one Testpro found by network discovery, by name and MAC text. It is a many-to-one child
 * of NetDiscInfo through NetDiscInfoId.
 */
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Twilight.Module.Core.Models.Network
{
    #region Testpros Class 정의
    public class Testpros
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(NetDiscInfo))]
        public int NetDiscInfoId { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public NetDiscInfo NetDiscInfo { get; set; }

        public string TestproName { get; set; }
        public string TestproMacName { get; set; }
    }
    #endregion
}
