/*
 * Names the twelve ordered combinations of two copper pairs: PairComboACRF as indexes 0 to 11 and
 * PairComboACRFFlag as one bit each, the bit being 1 shifted by the index. For example, PAIR_4536
 * is index 7 and flag 0x80, and PAIR_7845 is 11 and 0x800.
 */
using System.ComponentModel;
using Twilight.Infrastructure.Converters;

namespace Twilight.Module.Core.Models.Copper
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<PairComboACRF>))]
    public enum PairComboACRF
    {
        [Description("12-36")]
        PAIR_1236 = 0,
        [Description("12-45")]
        PAIR_1245,
        [Description("12-78")]
        PAIR_1278,
        
        /// <summary>
        /// Order matters here: 36-12 and 12-36 are separate members, unlike in PairCombo.
        /// </summary>
        [Description("36-12")]
        PAIR_3612,
        [Description("36-45")]
        PAIR_3645,
        [Description("36-78")]
        PAIR_3678,

        [Description("45-12")]
        PAIR_4512,
        [Description("45-36")]
        PAIR_4536,
        [Description("45-78")]
        PAIR_4578,

        [Description("78-12")]
        PAIR_7812,
        [Description("78-36")]
        PAIR_7836,
        [Description("78-45")]
        PAIR_7845, 

        /// <summary>
        /// Equals 12, the count of combinations before it.
        /// </summary>
        NUM_PairComboACRF
    }

    [TypeConverter(typeof(EnumDescriptionTypeConverter<PairComboACRFFlag>))] 
    public enum PairComboACRFFlag
    {
        /// <summary>
        /// None is 0, so a flag value with no bits set means no combination.
        /// </summary>
        None = 0x00,
        [Description("12-36")]
        PAIR_1236 = 0x01,
        [Description("12-45")]
        PAIR_1245 = 0x02,
        [Description("12-78")]
        PAIR_1278 = 0x04,

        [Description("36-12")]
        PAIR_3612 = 0x08,
        [Description("36-45")]
        PAIR_3645 = 0x10,
        [Description("36-78")]
        PAIR_3678 = 0x20,

        [Description("45-12")]
        PAIR_4512 = 0x40,
        [Description("45-36")]
        PAIR_4536 = 0x80,
        [Description("45-78")]
        PAIR_4578 = 0x100,

        [Description("78-12")]
        PAIR_7812 = 0x200,
        [Description("78-36")]
        PAIR_7836 = 0x400,
        [Description("78-45")]
        PAIR_7845 = 0x800
    }
}
