/*
 * Four pairs numbered 0 to 3, with NUM_PairwiseRF holding the count 4.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum PairWise
    {
        PAIR_12 = 0,
        PAIR_36 = 1,
        PAIR_45 = 2,
        PAIR_78 = 3,
        NUM_PairwiseRF = 4
    };
}
