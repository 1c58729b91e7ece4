/*
 * Converts a copper cable description to and from a block payload. Both methods walk the same
 * seven fields in the same order through a serializer over a MemoryStream. SerializeBlock collects
 * the bytes and hands them to the block, and DeserializeBlock reads them back from block.Value
 * into a new CopperCable. Two enums are stored as member names, while PairCombo is stored as an
 * int.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class CopperCableSerializer : IBlockSerializer<ICuCable>
    {
        public TPDXError DeserializeBlock(in TPDXBlock block, out ICuCable output)
        {
            output = new CopperCable();

            using (MemoryStream ms = new MemoryStream(block.Value))
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                output.Name = wr.GetString();
                output.Manufacturer = wr.GetString();
                // Enum.Parse matches the stored member name. Renaming a CopperCableType or
                // PerformanceGrade member therefore breaks reading existing blocks, and an unknown
                // name throws ArgumentException instead of returning a TPDXError.
                output.CableType = (CopperCableType)System.Enum.Parse(typeof(CopperCableType), wr.GetString());
                output.PerformanceGrade = (PerformanceGrade)System.Enum.Parse(typeof(PerformanceGrade), wr.GetString());
                output.PairCombo = (PairCombination)wr.GetInt();
                output.NVP = wr.GetFloat();
                output.Impedance = wr.GetFloat();
            }
            return TPDXError.NoError;
        }

        public TPDXError SerializeBlock(in ICuCable input, ref TPDXBlock block)
        {
            MemoryStream ms = new MemoryStream();
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                wr.SetString(input.Name);
                wr.SetString(input.Manufacturer);
                wr.SetString(input.CableType.ToString());
                wr.SetString(input.PerformanceGrade.ToString());
                wr.SetInt((int)input.PairCombo);
                wr.SetFloat((float)input.NVP);
                wr.SetFloat((float)input.Impedance);
            }
            block.SetBlockValue(1, ms.ToArray());

            return TPDXError.NoError;
        }
    }
}
