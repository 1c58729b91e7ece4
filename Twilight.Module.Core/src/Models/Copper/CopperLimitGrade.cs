/*
 * Copper limit grades split into numbered blocks, one per family: CAT grades from 0, CLASS grades
 * from 20, SP grades from 50, numbered limits from 100, and the 1G, 3G, S74 and DS3 limits from
 * 200 to 223.
 */
namespace Twilight.Module.Core.Models.Copper
{
    public enum CopperLimitGrade
    {
        Limit_CAT_5 = 0,
        Limit_CAT_5E,
        Limit_CAT_6,
        Limit_CAT_6A,
        Limit_CAT_7,
        Limit_CAT_7A,
        Limit_CAT_8_1,
        Limit_CAT_8_2,
        /// <summary>
        /// Listed after the CAT 8 grades, so its value is 8, not below Limit_CAT_5.
        /// </summary>
        Limit_CAT_3,
        Limit_CLASS_C = 20,
        Limit_CLASS_D,
        Limit_CLASS_E,
        Limit_CLASS_EA,
        Limit_CLASS_F,
        Limit_CLASS_FA,
        Limit_CLASS_FA_1600,
        Limit_CLASS_I,
        Limit_CLASS_II,
        Limit_CLASS_A,
        Limit_CLASS_B,
        Limit_CLASS_BCT_B_L,
        Limit_CLASS_BCT_B_M,
        Limit_SP1 = 50,
        Limit_SPE,
        Limit_0 = 100,
        Limit_1,
        Limit_2,
        /// <summary>
        /// Values follow position, not the digit in the name: Limit_9 is 103.
        /// </summary>
        Limit_9,
        Limit_10,
        Limit_1G_S6_DS = 200,
        Limit_1G_S6_TS,
        Limit_1G_S6_QS,
        Limit_1G_S11_DS,
        Limit_1G_S11_TS,
        Limit_1G_S11_QS,
        Limit_3G_S6_DS,
        Limit_3G_S6_TS,
        Limit_3G_S6_QS,
        Limit_3G_S11_DS,
        Limit_3G_S11_TS,
        Limit_3G_S11_QS,
        Limit_S74_S59_DS,
        Limit_S74_S59_TS,
        Limit_S74_S59_QS,
        Limit_S74_S6_DS,
        Limit_S74_S6_TS,
        Limit_S74_S6_QS,
        Limit_S74_S11_DS,
        Limit_S74_S11_TS,
        Limit_S74_S11_QS,
        Limit_DS3_T734,
        Limit_DS3_T735,
        Limit_DS3_RG6
    }
}
