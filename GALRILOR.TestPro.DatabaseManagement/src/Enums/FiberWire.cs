/*
 * Two codes, 0 and 1; the number in each name is one above its value.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum FiberWire
    { 
        Fiber1 = 0,
        Fiber2 = 1
    }
}
