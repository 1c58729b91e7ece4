/*
 * Each value is built from the last three digits of the name, so V_0_2_4_0 is 240. V_0_0_0_1 is 0
 * instead. Values rise with the version, so numeric comparison orders them.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum ResultVersion
    {
        V_0_0_0_1 = 0,
        V_0_1_1_0 = 110,
        V_0_1_3_0 = 130,
        V_0_2_0_0 = 200,
        V_0_2_1_0 = 210,
        V_0_2_2_0 = 220,
        V_0_2_3_0 = 230,
        V_0_2_4_0 = 240,
        V_0_2_5_0 = 250,
        V_0_2_6_0 = 260,
        V_0_2_7_0 = 270,
        V_0_2_8_0 = 280,
        V_0_2_9_0 = 290,
        V_0_3_0_0 = 300,
        V_0_3_2_0 = 320,
        V_0_3_3_0 = 330,
        V_0_3_4_0 = 340,
        V_0_3_5_0 = 350,
        V_0_3_6_0 = 360,
        V_0_3_7_0 = 370,
        V_0_3_8_0 = 380,
        V_0_3_9_0 = 390,
        V_0_4_0_0 = 400,
        V_0_4_1_0 = 410,
    };
}
