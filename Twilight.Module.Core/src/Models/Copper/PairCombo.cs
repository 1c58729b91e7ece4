/*
 * Names the six unordered combinations of two copper pairs twice: PairCombo as indexes 0 to 5 and
 * PairComboFlag as one bit each, where the bit is 1 shifted by the index. For example, PAIR_3645
 * is index 3 and flag 0x08.
 */
using System.ComponentModel;
using Twilight.Infrastructure.Converters;

namespace Twilight.Module.Core.Models.Copper
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<PairCombo>))]
    public enum PairCombo
    {
        [Description("12-36")]
        PAIR_1236 = 0,
        [Description("12-45")]
        PAIR_1245,
        [Description("12-78")]
        PAIR_1278,

        [Description("36-45")]
        PAIR_3645,
        [Description("36-78")]
        PAIR_3678,

        [Description("45-78")]
        PAIR_4578,

        /// <summary>
        /// Equals 6, the count of combinations listed before it.
        /// </summary>
        NUM_PairCombo

    }

    [TypeConverter(typeof(EnumDescriptionTypeConverter<PairComboFlag>))] 
    public enum PairComboFlag
    {
        None = 0x00,
        [Description("12-36")]
        PAIR_1236 = 0x01,
        [Description("12-45")]
        PAIR_1245 = 0x02,
        [Description("12-78")]
        PAIR_1278 = 0x04,
        
        [Description("36-45")]
        PAIR_3645 = 0x08,
        [Description("36-78")]
        PAIR_3678 = 0x10,

        [Description("45-78")]
        PAIR_4578 = 0x20,


    }
}
