/*
 * Multimode OM1 to OM5 take 0 to 4; singlemode grades start at 10.
 */
namespace Twilight.Module.Core.Models.Fiber
{
    public enum FiberPerformanceGrade
    {
        OM1, 
        OM2, 
        OM3,
        OM4, 
        OM5, 
        OS1 = 10, 
        OS2
    }
}
