/*
 * Selects CDP, LLDP or BOTH, with BOTH first at value 0.
 */
namespace Twilight.Module.Core.Models
{
    public enum SwitchTestProtocol
    {
        BOTH,
        CDP,
        LLDP
    }
}
