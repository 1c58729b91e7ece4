/*
 * Configurations numbered 0 to 2; an unset value reads as Loopback.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum FiberConfiguration
    { 
        Loopback = 0,
        DESD = 1,
        DEBD = 2,
    }
}
