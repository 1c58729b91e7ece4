/*
 * Contract pairing a parameter name with a value name, both plain strings.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Network
{
    public interface IDataParameter
    {
        string ParameterName { get; set; }
        string ValueName { get; set; }
    }
}
