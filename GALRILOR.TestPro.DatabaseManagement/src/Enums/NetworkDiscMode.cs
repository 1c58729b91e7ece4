/*
 * Two modes; zero, the default, is Time_Bound_Disc, and Full_Disc is 1.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum NetworkDiscMode
    {
        Time_Bound_Disc = 0,
        Full_Disc = 1,
    }
}
