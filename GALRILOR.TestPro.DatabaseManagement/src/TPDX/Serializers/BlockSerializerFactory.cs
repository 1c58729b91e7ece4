/*
 * Picks the block serializer for a requested interface type by comparing T's simple name with
 * fixed strings for OTDR, general and copper blocks. Each call creates a new serializer instance,
 * so callers share nothing. Callers must pass the interface type, such as ICuCable, not the DTO
 * class: passing CopperCable throws.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;
using System;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class BlockSerializerFactory
    {
        public static IBlockSerializer<T> Create<T>()
        {
            // Only the simple Name is compared, so the namespace is ignored and a same-named
            // interface from another namespace gets the same serializer.
            switch (typeof(T).Name)
            {
                #region OTDR
                case "IOTDREventData":
                    // The cast goes through object so the conversion is checked at run time,
                    // because the compiler cannot relate a concrete serializer to
                    // IBlockSerializer<T> for an open T. A mismatched pairing throws
                    // InvalidCastException.
                    return (IBlockSerializer<T>)(object)new OTDREventDataSerializer();
                case "IOTDRTraceData":
                    return (IBlockSerializer<T>)(object)new OTDRTraceDataSerializer();
                case "ITestResult":
                    return (IBlockSerializer<T>)(object)new TestResultInformationSerializer();
                case "IDeviceInformation":
                    return (IBlockSerializer<T>)(object)new DeviceInformationSerializer();
                case "IAdapterInformation":
                    return (IBlockSerializer<T>)(object)new AdapterInformationSerializer();
                case "IFxCable":
                    return (IBlockSerializer<T>)(object)new FiberCableSerializer();
                case "IFxConnector":
                    return (IBlockSerializer<T>)(object)new FiberConnectorSerializer();
                case "IOTDRLimit":
                    return (IBlockSerializer<T>)(object)new OTDRTestLimitSerializer();
                #endregion
                #region Copper
                case "ICuTestSettings":
                    return (IBlockSerializer<T>)(object)new CopperTestSettingsSerializer();
                case "ICuCable":
                    return (IBlockSerializer<T>)(object)new CopperCableSerializer();
                case "ICuConnector":
                    return (IBlockSerializer<T>)(object)new CopperConnectorSerializer();
                case "ICuDCResult":
                    return (IBlockSerializer<T>)(object)new CopperDCResultSerializer();
                case "ICuRFResult":
                    return (IBlockSerializer<T>)(object)new CopperRFResultSerializer();
                case "ICuLocatorResult":
                    return (IBlockSerializer<T>)(object)new CopperLocatorResultSerializer();
                case "ICuWiremapResult":
                    return (IBlockSerializer<T>)(object)new CopperWiremapResultSerializer();
                #endregion
                // Any unlisted name, DTO class names included, ends here with ArgumentException.
                default:
                    throw new ArgumentException("No valid type for block serializer");
            }
        }
    }
}
