namespace GALRILOR.TestPro.DatabaseManagement.TPDX
{
    /// <summary>
    /// All existing tags in TPDX format
    /// </summary>
    public enum TPDXTag
    {
        // Tags for basic information of TestPro file
        Reserved = 0x00,                                //00 - Reserved tag
        /// <summary>
        /// These numbers are the tag ids of the file format. Renumbering or reusing one would make
        /// existing files read wrongly. Tags are grouped in ranges with gaps between them: general
        /// information 0x01 to 0x05, copper 0x14 to 0x2B, fiber 0x32 to 0x34, and OTDR 0x8C to
        /// 0x90.
        /// </summary>
        TestResultInformationTag = 0x01,                //01 - Base test result general informations.
        LocalDeviceInformationTag = 0x02,               //02 - Local device test results.
        RemoteDeviceInformationTag = 0x03,              //03 - Remote device test results.
        LocalAdapterInformationTag = 0x04,              //04 - Local adapter information.
        RemoteAdapterInformationTag = 0x05,             //05 - Remote adapter information.

        // Tags for copper test results
        CopperTestSettingsTag = 0x14,                //20 Copper Test block settings.
        /// <summary>
        /// Copper block tags run without gaps from 0x14 to 0x2B. Add a new copper tag only after
        /// 0x2B, before the fiber range that starts at 0x32.
        /// </summary>
        CopperCableTag = 0x15,                       //21 Device properties for copper cable. 
        CopperConnectorTag = 0x16,                   //22 Device properties for copper connector. 
        CopperWiremapResultTag = 0x17,               //23 Wiremap result block.
        CopperLengthResultTag = 0x18,                //24 Length result block. 
        CopperDelayResultTag = 0x19,                 //25 Delay result block.
        CopperDelaySkewResultTag = 0x1A,             //26 Delay skew result block.
        CopperLoopResistanceResultTag = 0x1B,        //27 Loop resistance result block.
        CopperUnbalanceDCResistanceResultTag = 0x1C, //28 Unbalance DC resistance result block.
        CopperUnbalanceP2PDCResistanceResultTag = 0x1D,//29 Unbalance P2P DC resistance result block.
        /// <summary>
        /// These have no Copper prefix, but they fall inside the copper range.
        /// </summary>
        InsertionLossResultTag = 0x1E,               //30 Insertion loss result block. 
        ReturnLossResultTag = 0x1F,                  //31 Return loss result block.
        NEXTResultTag = 0x20,                        //32 NEXT result block.
        ACRFResultTag = 0x21,                        //33 ACRF result block. 
        ACRNResultTag = 0x22,                        //34 ACRN result block.
        PSNEXTResultTag = 0x23,                      //35 PSNEXT result block.
        PSACRFResultTag = 0x24,                      //36 PSACRF result block.
        PSACRNResultTag = 0x25,                      //37 PSACRN result block.
        TCLResultTag = 0x26,                         //38 TCL result block.
        ELTCTLResultTag = 0x27,                      //39 ELTCTL result block.
        ImpedanceResultTag = 0x28,                   //40 Impedance result block.
        ReturnLossLocatorTag = 0x29,                 //41 Return loss locator block.
        NEXTLocatorTag = 0x2A,                       //42 NEXT locator block.
        ShieldLocatorTag = 0x2B,                     //43 Shield locator block.

        // Tags for optical test results
        FiberTestSettingsTag = 0x32,              //50 Fiber test block settings.
        /// <summary>
        /// Fiber tags follow straight after FiberTestSettingsTag at 0x32.
        /// </summary>
        FiberCableTag = 0x33,                     //51 Device properties for fiber cable.
        FiberConnectorTag = 0x34,                 //52 Device properties for fiber connector.

        // Tags for OTDR test results
        OTDRWavelength1TestResultTag = 0x8C,       //140 OTDR test result for wavelength 1
        /// <summary>
        /// OTDR tags come in pairs for each wavelength, test result first and event data second.
        /// Wavelength 1 uses 0x8C and 0x8D, and wavelength 2 uses 0x8E and 0x8F.
        /// </summary>
        OTDRWavelength1EventDataTag = 0x8D,        //141 Event(SOR) data for wavelength 1
        OTDRWavelength2TestResultTag = 0x8E,       //142 OTDR test result for wavelength 2
        OTDRWavelength2EventDataTag = 0x8F,        //143 Event(SOR) data for wavelength 2
        /// <summary>
        /// A single limit block, not one for each wavelength, placed straight after the wavelength
        /// pairs.
        /// </summary>
        OTDRTestLimit = 0x90,        //144 OTDR test limit
    }
}
