/*
 * Two direction codes, 0 and 1; an unset field reads as Direction1.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum FiberDirection
    { 
        Direction1 = 0,
        Direction2 = 1
    }
}
