/*
 * OM grades take 0 to 4 and OS grades start at 10, so 5 to 9 are unassigned.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum FiberPerformanceGrade
    { 
        OM1 = 0,
        OM2 = 1,
        OM3 = 2,
        OM4 = 3,
        OM5 = 4,
        OS1 = 10,
        OS2 = 11,
    }
}
