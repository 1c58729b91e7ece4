/*
 * Four classes coded 0 to 3, so the value is not the class number; Class_8 is 3.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum PDClass
    { 
        Class_3 = 0,
        Class_4 = 1,
        Class_6 = 2,
        Class_8 = 3
    }
}
