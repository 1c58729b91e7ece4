/*
 * Test kinds indexed 0 to 5 in listed order, shown through the Description converter. The text can
 * differ from the name: NBaseT shows Multi Gig and NetworkTestCertifier shows Network Validation.
 */
using System.ComponentModel;

namespace Twilight.Module.Core.Models
{
    /// <summary>
    /// This enum represents the test type of test result. 
    /// </summary>
    [TypeConverter(typeof(Infrastructure.Converters.EnumDescriptionTypeConverter<TestType>))]
    public enum TestType
    {
        [Description("Multi Gig")]
        NBaseT,
        [Description("Base T")]
        BaseT,
        [Description("Copper Certifier")]
        CopperCertifier,
        [Description("Fiber Certifier")]
        FiberCertifier,
        [Description("Network Validation")]
        NetworkTestCertifier,
        [Description("OTDR")]
        OTDR
    }
}
