/*
 * Twelve ordered combinations, 0 to 11, that set each first pair against the other three in turn.
 * NUM_PairComboACRF, at 12, is the count and not a combination.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum PairComboACRF
    {
        PAIR_1236 = 0,
        PAIR_1245 = 1,
        PAIR_1278 = 2,
        PAIR_3612 = 3,
        PAIR_3645 = 4,
        PAIR_3678 = 5,
        PAIR_4512 = 6,
        PAIR_4536 = 7,
        PAIR_4578 = 8,
        PAIR_7812 = 9,
        PAIR_7836 = 10,
        PAIR_7845 = 11,
        NUM_PairComboACRF = 12
    };
}
