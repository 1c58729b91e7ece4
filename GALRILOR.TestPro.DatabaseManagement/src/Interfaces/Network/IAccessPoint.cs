/*
 * Contract for one access point, with name, channel and DBM, all as strings.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Network
{
    public interface IAccessPoint
    {
        string Name { get; set; }
        string Channel { get; set; }
        string DBM { get; set; }
    }
}
