/*
 * Protocol choice coded 0 to 2; zero, the default, selects BOTH.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum SwitchTestProtocol
    { 
        BOTH = 0,
        CDP = 1,
        LLDP = 2
    }
}
