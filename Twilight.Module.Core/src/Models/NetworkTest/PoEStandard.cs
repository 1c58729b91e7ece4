/*
 * Indexed 0 to 3 in listed order, which does not follow wattage.
 */
namespace Twilight.Module.Core.Models.NetworkTest
{
    public enum PoEStandard
    {
        IEEE_802_3_bt_90W,
        IEEE_802_3_at_30W,
        IEEE_802_3_af_15W,
        UPOE_60W
    }
}
