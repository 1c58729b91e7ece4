/*
 * Single copper pairs as indexes 0 to 3 in PairWise and as one bit each in PairWiseFlag, the bit
 * being 1 shifted by the index. For example, PAIR_45 is index 2 and flag 0x04.
 */
using System.ComponentModel;
using Twilight.Infrastructure.Converters;

namespace Twilight.Module.Core.Models.Copper
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<PairWise>))]
    public enum PairWise
    {
        [Description("12")]
        PAIR_12 = 0,
        [Description("36")]
        PAIR_36,
        [Description("45")]
        PAIR_45,
        [Description("78")]
        PAIR_78,

        /// <summary>
        /// Equals 4, the count of pairs before it.
        /// </summary>
        NUM_PairwiseRF 
    }


    [TypeConverter(typeof(EnumDescriptionTypeConverter<PairWiseFlag>))] 
    public enum PairWiseFlag
    { 
        None = 0x00,
        [Description("12")]
        PAIR_12 = 0x01, 
        [Description("36")]
        PAIR_36 = 0x02,
        [Description("45")]
        PAIR_45 = 0x04,
        [Description("78")]
        PAIR_78 = 0x08 
    }

}
