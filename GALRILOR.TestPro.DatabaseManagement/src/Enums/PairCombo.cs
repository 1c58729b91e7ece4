/*
 * Six pair combinations numbered 0 to 5. NUM_PairCombo, at 6, is the count rather than a
 * combination.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum PairCombo
    {
        PAIR_1236 = 0,
        PAIR_1245 = 1,
        PAIR_1278 = 2,
        PAIR_3645 = 3,
        PAIR_3678 = 4,
        PAIR_4578 = 5,
        NUM_PairCombo = 6
    };
}
