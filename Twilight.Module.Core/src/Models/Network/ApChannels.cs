/*
 * One channel name per row, linked many-to-one to a Wifi record by WifiId, so a single Wifi record
 * can have many channel names.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace Twilight.Module.Core.Models.Network
{
    public class ApChannels
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(Wifi))]
        public int WifiId { get; set; }
        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public Wifi Wifi { get; set; }
        public string ApChannelName { get; set; }
    }
}
