/*
 * Two wiring schemes, T568A at 0 and T568B at 1, held by ICuTestSettings.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum WiringColor
    {
        T568A = 0,
        T568B = 1,
    };
}
