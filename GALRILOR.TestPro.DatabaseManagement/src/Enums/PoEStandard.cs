/*
 * Four options coded 0 to 3; zero, the default, is IEEE_802_3_bt_90W.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum PoEStandard
    { 
        IEEE_802_3_bt_90W = 0,
        IEEE_802_3_at_30W = 1,
        IEEE_802_3_af_15W = 2,
        UPOE_60W = 3,
    }
}
