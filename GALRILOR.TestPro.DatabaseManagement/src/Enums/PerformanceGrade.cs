/*
 * Grades coded 0 to 13, held by ICuCable and ICuConnector. CAT8 sits at 7, apart from the separate
 * CAT8_1 and CAT8_2 members at 8 and 9.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum PerformanceGrade
    {
        CAT3 = 0,
        CAT5 = 1,
        CAT5E = 2,
        CAT6 = 3,
        CAT6A = 4,
        CAT7 = 5,
        CAT7A = 6,
        CAT8 = 7,
        CAT8_1 = 8,
        CAT8_2 = 9,
        AUTOMOTIVE = 10,
        RG = 11,
        SP1 = 12,
        SPE = 13,
    }
}
