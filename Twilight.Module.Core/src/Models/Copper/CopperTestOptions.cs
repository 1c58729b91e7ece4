using System;

namespace Twilight.Module.Core.Models.Copper
{
    /// <summary>
    /// This enum represents the test options for copper test results. 
    /// </summary>
    public enum CopperTestOptions
    { 
        /// <summary>
        /// No Test Option
        /// </summary>
        NoOption                    = 0x00, // 000 0000
        /// <summary>
        /// TDR Locator only support with propagation delay
        /// </summary>
        TDRLocator                  = 0x01, // 000 0001
        /// <summary>
        /// Support marginal pass test. (ANSI/TIA-568-B.1-2001-7.7.8)
        /// </summary>
        MarginalPass                = 0x02, // 000 0010
        /// <summary>
        /// Support wiremap test only support with cable_length
        /// </summary>
        WiremapTest                 = 0x04, // 000 0100
        /// <summary>
        /// Support TCL/ELTCTL test
        /// </summary>
        TCLELTCTL                   = 0x08, // 000 1000
        /// <summary>
        /// Support unbalance resistance test only support with result_version 2.1
        /// </summary>
        DCResistance                = 0x10, // 001 0000
        /// <summary>
        /// Support long cable test only support with result_version 2.7
        /// </summary>
        LongCable                   = 0x20, // 010 0000
        /// <summary>
        /// Canadian market option that will include Single Ended Result
        /// </summary>
        SingleEnded                 = 0x40, // 100 0000
        RemovePsAcrFValidation      = 0x80,
        StandardTestOptMask         = 0x100,
    }
}
