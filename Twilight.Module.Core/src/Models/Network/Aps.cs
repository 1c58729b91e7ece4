/*
 * Stores one access point name per row; many rows can point at the same Wifi record through
 * WifiId.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace Twilight.Module.Core.Models.Network
{
    public class Aps
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(Wifi))]
        public int WifiId { get; set; }
        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public Wifi Wifi { get; set; }
        public string ApName { get; set; }
    }
}
