/*
 * Mutable record of an access point's name, channel and DBM, all stored as strings.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Network;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    public class AccessPoint : IAccessPoint
    {
        public string Name { get; set; }
        public string Channel { get; set; }
        public string DBM { get; set; }
    }
}
