/*
 * One discovered device with its name and MAC name, linked many-to-one to a NetDiscInfo record by
 * NetDiscInfoId, so one discovery can list many devices.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace Twilight.Module.Core.Models.Network
{
    public class Devices
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(NetDiscInfo))]
        public int NetDiscInfoId { get; set; }

        [ManyToOne(CascadeOperations = CascadeOperation.All)]
        public NetDiscInfo NetDiscInfo { get; set; }

        public string DeviceName { get; set; }
        public string DeviceMacName { get; set; }
    }
}
