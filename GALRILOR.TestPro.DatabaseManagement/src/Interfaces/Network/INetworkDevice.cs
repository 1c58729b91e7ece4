/*
 * Contract for a network device: a Name and a MacName, both strings.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Network
{
    public interface INetworkDevice
    {
        string Name { get; set; }
        string MacName { get; set; }
    }
}
