/*
 * Holds the block tag codes and the empty base type that every parsed block value derives from.
 */
using System.ComponentModel;
using Twilight.Infrastructure.Converters;

namespace Twilight.TPDXParser.BlockUnit.Models
{
    /// <summary>
    /// Reserved through Remote_Adapter take the values 0 to 5 implicitly, and the OTDR tags jump to
    /// 140–143. Header_v1 casts a raw int to this enum, so unlisted codes still convert.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<Tag>))]
    public enum Tag
    {
        [Description("Reserved")] Reserved,
        [Description("Test Result Information")] Test_Result,
        [Description("Local Device Information")] Local_Device,
        [Description("Remote Device Information")] Remote_Device,
        [Description("Local Adapter Information")] Local_Adapter,
        [Description("Remote Adapter Information")] Remote_Adapter,
        [Description("OTDR Wavelength 1 Test Result")] OTDR_Wavelength_1_TestResult = 140,
        [Description("OTDR Wavelength 1 Event Data")] OTDR_Wavelength_1_EventData = 141,
        [Description("OTDR Wavelength 2 Test Result")] OTDR_Wavelength_2_TestResult = 142,
        [Description("OTDR Wavelength 2 Event Data")] OTDR_Wavelength_2_EventData = 143
    }

    /// <summary>
    /// Serves as the common return type of IBlockParser.Deserialize and as the Value type in
    /// Block&lt;BlockData&gt;.
    /// </summary>
    public class BlockData
    {

    }
}
