/*
 * Three shield locator traces, indexed 0 to 2 and shown by their Description;
 * NUM_ShieldLocatorPair equals 3, the count before it.
 */
using Twilight.Infrastructure.Converters;
using System.ComponentModel;

namespace Twilight.Module.Core.Models.Copper
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<ShieldLocatorPair>))]
    public enum ShieldLocatorPair
    {
        [Description("Shield Locator")]
        PAIR_Impulse = 0,
        [Description("Shield Impedance (Main)")]
        PAIR_Local_Step,
        [Description("Shield Impedance (Remote)")]
        PAIR_Remote_Step,

        NUM_ShieldLocatorPair
    }
}
