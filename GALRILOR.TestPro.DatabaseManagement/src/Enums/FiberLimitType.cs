/*
 * Two limit kinds; zero, the default, selects Certification rather than LossBudget.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum FiberLimitType
    { 
        Certification = 0,
        LossBudget = 1
    }
}
