/*
 * Limit grade codes, held by ICuLimit and ICuTestSettings, split into numeric blocks. The CAT
 * grades start at 0, the CLASS grades at 20, SP1 and SPE at 50, the numbered Limit_ members at
 * 100, and the remaining members at 200. The gaps between blocks are unassigned.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum CopperLimitGrade
    {
        Limit_CAT_5 = 0,
        Limit_CAT_5E = 1,
        Limit_CAT_6 = 2,
        Limit_CAT_6A = 3,
        Limit_CAT_7 = 4,
        Limit_CAT_7A = 5,
        Limit_CAT_8_1 = 6,
        Limit_CAT_8_2 = 7,

        /// <summary>
        /// Limit_CAT_3 takes 8, after all other CAT members, so numeric order does not follow
        /// category order.
        /// </summary>
        Limit_CAT_3 = 8,

        Limit_CLASS_C = 20,
        Limit_CLASS_D = 21,
        Limit_CLASS_E = 22,
        Limit_CLASS_EA = 23,
        Limit_CLASS_F = 24,
        Limit_CLASS_FA = 25,
        Limit_CLASS_FA_1600 = 26,
        Limit_CLASS_I = 27,
        Limit_CLASS_II = 28,
        Limit_CLASS_A = 29,
        Limit_CLASS_B = 30,
        Limit_CLASS_BCT_B_L = 31,
        Limit_CLASS_BCT_B_M = 32,

        Limit_SP1 = 50,
        Limit_SPE = 51,

        /// <summary>
        /// The number in each name here is not its value: Limit_9 is 103 and Limit_10 is 104.
        /// </summary>
        Limit_0 = 100,
        Limit_1 = 101,
        Limit_2 = 102,
        Limit_9 = 103,
        Limit_10 = 104,

        /// <summary>
        /// This block runs without gaps from 200 to 223, ending at Limit_DS3_RG6.
        /// </summary>
        Limit_1G_S6_DS = 200,
        Limit_1G_S6_TS = 201,
        Limit_1G_S6_QS = 202,
        Limit_1G_S11_DS = 203,
        Limit_1G_S11_TS = 204,
        Limit_1G_S11_QS = 205,
        Limit_3G_S6_DS = 206,
        Limit_3G_S6_TS = 207,
        Limit_3G_S6_QS = 208,
        Limit_3G_S11_DS = 209,
        Limit_3G_S11_TS = 210,
        Limit_3G_S11_QS = 211,
        Limit_S74_S59_DS = 212,
        Limit_S74_S59_TS = 213,
        Limit_S74_S59_QS = 214,
        Limit_S74_S6_DS = 215,
        Limit_S74_S6_TS = 216,
        Limit_S74_S6_QS = 217,
        Limit_S74_S11_DS = 218,
        Limit_S74_S11_TS = 219,
        Limit_S74_S11_QS = 220,
        Limit_DS3_T734 = 221,
        Limit_DS3_T735 = 222,
        Limit_DS3_RG6 = 223,
    };
}
