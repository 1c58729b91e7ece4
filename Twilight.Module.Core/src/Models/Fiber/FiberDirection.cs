/*
 * Which of the two test directions a value belongs to, 0 or 1.
 */
namespace Twilight.Module.Core.Models.Fiber
{
    public enum FiberDirection
    {
        Direction1,
        Direction2
    }
}
