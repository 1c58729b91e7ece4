/*
 * Contract naming one VLAN entry by its VLanIdName and FrameName strings.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Network
{
    public interface IVLanId
    {
        string VLanIdName { get; set; }
        string FrameName { get; set; }
    }
}
