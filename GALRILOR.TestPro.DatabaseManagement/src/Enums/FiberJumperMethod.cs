/*
 * Each value is one less than the jumper count in its name, so ThreeJumper is 2.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum FiberJumperMethod
    { 
        OneJumper = 0,
        TwoJumper = 1,
        ThreeJumper = 2
    }
}
