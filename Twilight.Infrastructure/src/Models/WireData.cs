using System.Collections.Generic;

namespace Twilight.Infrastructure.Models
{
    /// <summary>
    /// One wire of a wiremap. WireConnections holds the codes that the wiremap interpreter found
    /// for it; the codes are stored as ints with the result, so their values are fixed.
    /// </summary>
    public class WireData
    {
        /// <summary>
        /// 1 to 9: short to wire (code - 1), pairs 1 to 8 then the shield, at the near end;
        /// 10: the wire is open; 11 to 19: short to wire (code - 11) at the far end;
        /// 21 to 29: the wire arrives on wire (code - 21) at the far end (crossed);
        /// 31 to 39: split with wire (code - 31).
        /// </summary>
        public enum Connection
        {
            NONE = 0,
            ShortOfP1 = 1, ShortOfP2, ShortOfP3, ShortOfP4, ShortOfP5, ShortOfP6, ShortOfP7, ShortOfP8, ShortOfPS,
            OPEN = 10,
            OpenConnection = OPEN,
            ShortOfP1Open = 11, ShortOfP2Open, ShortOfP3Open, ShortOfP4Open, ShortOfP5Open, ShortOfP6Open, ShortOfP7Open, ShortOfP8Open, ShortOfPSOpen,
            ShortOfP1Remote = 21, ShortOfP2Remote, ShortOfP3Remote, ShortOfP4Remote, ShortOfP5Remote, ShortOfP6Remote, ShortOfP7Remote, ShortOfP8Remote, ShortOfPSRemote,
            Split1 = 31, Split2, Split3, Split4, Split5, Split6, Split7, Split8, SplitS
        }

        public string Label { get; set; }
        public double LocalFaultDistance { get; set; }
        public double RemoteFaultDistance { get; set; }
        public List<Connection> WireConnections { get; set; } = new List<Connection>();
    }
}
