using Twilight.Infrastructure.Converters;
using System.ComponentModel;

namespace Twilight.Module.Core.Models
{
    /// <summary>
    /// Explicit, non-contiguous codes: 0x03, 0x07, 0x08 and 0x09 are the only named values.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<DeviceTypeEnum>))]
    public enum DeviceTypeEnum
    { 
        [Description("TestPro CV100")]
        TestProCV100    = 0x03,
        [Description("NSA")]
        NSA             = 0x07,
        [Description("OTDR")]
        OTDR            = 0x08,
        [Description("OTDR Mini")]
        OTDRMini        = 0x09
    }
}
