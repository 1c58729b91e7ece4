/*
 * Four types coded 0 to 3; the value differs from the digits in each name.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum PSEType
    { 
        Type_12 = 0,
        Type_2 = 1,
        Type_34 = 2,
        Type_4 = 3
    }
}
