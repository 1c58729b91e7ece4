/*
 * Four event kinds numbered 0 to 3; the default zero is StartOfFiber.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum EventType
    {
        StartOfFiber = 0,
        EndOfFiber = 1,
        GenericReflectance = 2,
        GenericNonReflectiveLoss = 3
    };
}
