/*
 * Which of the two fibers a value belongs to, 0 or 1.
 */
namespace Twilight.Module.Core.Models.Fiber
{
    public enum FiberWire
    {
        Fiber1,
        Fiber2
    }
}
