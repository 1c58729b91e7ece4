/*
 * Copper test mode in ICuTestSettings.TestType; a default zero means SingleEnded.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum CopperTestType
    {
        SingleEnded = 0,
        DualEnded = 1,
        SingleEndedTerminated = 2,
    };
}
