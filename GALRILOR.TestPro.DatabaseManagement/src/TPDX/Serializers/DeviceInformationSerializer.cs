/*
 * Converts device information to and from a block payload: five strings and one date, with the
 * date in fifth position between the hardware revision and the coupled unit's serial number.
 * DeserializeBlock fills a new DeviceInformation in exactly the order SerializeBlock writes, since
 * the payload has no field tags.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class DeviceInformationSerializer : IBlockSerializer<IDeviceInformation>
    {
        public TPDXError DeserializeBlock(in TPDXBlock block, out IDeviceInformation output)
        {
            output = new DeviceInformation();

            using (MemoryStream ms = new MemoryStream(block.Value))
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                output.DeviceType = wr.GetString();
                output.SerialNo = wr.GetString();
                output.SWVersion = wr.GetString();
                output.HwRevisionNo = wr.GetString();
                // The date goes through the serializer's GetDate/SetDate pair, so both sides must
                // use that pair for this field at this position.
                output.FactoryCalibrationDate = wr.GetDate();
                output.SerialNoCoupledUnit = wr.GetString();
            }
            return TPDXError.NoError;
        }

        public TPDXError SerializeBlock(in IDeviceInformation input, ref TPDXBlock block)
        {
            MemoryStream ms = new MemoryStream();
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                wr.SetString(input.DeviceType);
                wr.SetString(input.SerialNo);
                wr.SetString(input.SWVersion);
                wr.SetString(input.HwRevisionNo);
                wr.SetDate(input.FactoryCalibrationDate);
                wr.SetString(input.SerialNoCoupledUnit);
            }
            block.SetBlockValue(1, ms.ToArray());

            return TPDXError.NoError;
        }
    }
}
