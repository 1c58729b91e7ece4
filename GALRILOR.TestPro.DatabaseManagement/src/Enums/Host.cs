/*
 * Six host choices with consecutive codes, from Google at 0 to Other at 5.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum Host
    { 
        Google = 0,
        MSN =1,
        Bing = 2,
        Yahoo = 3,
        Apple = 4,
        Other = 5
    }
}
