/*
 * Names connection endpoints. The L, R and D groups each have members 1 to 8 plus an S member, at
 * offsets 0, 10 and 20. The S group has only 31 to 38. Empty is 0, Open is 10, and 20 and 30 are
 * unassigned.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum Connection
    {
        Empty = 0,
        L1 = 1,
        L2 = 2,
        L3 = 3,
        L4 = 4,
        L5 = 5,
        L6 = 6,
        L7 = 7,
        L8 = 8,
        LS = 9,
        Open = 10,
        R1 = 11,
        R2 = 12,
        R3 = 13,
        R4 = 14,
        R5 = 15,
        R6 = 16,
        R7 = 17,
        R8 = 18,
        RS = 19,
        D1 = 21,
        D2 = 22,
        D3 = 23,
        D4 = 24,
        D5 = 25,
        D6 = 26,
        D7 = 27,
        D8 = 28,
        DS = 29,
        S1 = 31,
        S2 = 32,
        S3 = 33,
        S4 = 34,
        S5 = 35,
        S6 = 36,
        S7 = 37,
        S8 = 38
    };
}
