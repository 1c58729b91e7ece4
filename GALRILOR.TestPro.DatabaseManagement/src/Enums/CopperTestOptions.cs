/*
 * Single-bit values meant to be combined with bitwise OR, with NoOption as zero. SingleEnded's
 * 0x000000040 equals 0x40.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum CopperTestOptions
    { 
        NoOption = 0,
        TDRLocator = 0x00000001,
        MarginalPass = 0x00000002,
        WiremapTest = 0x00000004,
        TCLELTCTL = 0x00000008,
        DCResistance = 0x00000010,
        LongCable = 0x00000020,
        SingleEnded = 0x000000040,
    }
}
