/*
 * Converts copper test settings to and from a block payload. The layout is two strings, six enums
 * stored as member names, three flag enums stored as ints, a sweep point count followed by that
 * many int frequencies, and two shorts. DeserializeBlock reads the fields in exactly the order
 * SerializeBlock writes them, sizing SweepFreq from the count it reads.
 */
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class CopperTestSettingsSerializer : IBlockSerializer<ICuTestSettings>
    {
        public TPDXError DeserializeBlock(in TPDXBlock block, out ICuTestSettings output)
        {
            output = new CopperTestSettings();
            using (MemoryStream ms = new MemoryStream(block.Value))
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                output.LimitName = wr.GetString();
                output.LimitStandard = wr.GetString();
                // Each Enum.Parse expects a member name written by ToString. Renaming a member
                // breaks older blocks, and an unknown name throws ArgumentException, so the method
                // never returns a TPDXError for it.
                output.LimitGrade = (CopperLimitGrade)System.Enum.Parse(typeof(CopperLimitGrade), wr.GetString());
                output.LimitInterface = (CopperLimitInterface)System.Enum.Parse(typeof(CopperLimitInterface), wr.GetString());
                output.WiringColor = (WiringColor)System.Enum.Parse(typeof(WiringColor), wr.GetString());
                output.WiringConstruction = (WiringConstruction)System.Enum.Parse(typeof(WiringConstruction), wr.GetString());
                output.TestType = (CopperTestType)System.Enum.Parse(typeof(CopperTestType), wr.GetString());
                output.PairType = (PairType)System.Enum.Parse(typeof(PairType), wr.GetString());
                // The flag values travel as ints, so their numeric values, not their names, must
                // stay stable.
                output.PairWiseFlag = (PairWiseFlag)wr.GetInt();
                output.PairComboFlag = (PairComboFlag)wr.GetInt();
                output.PairComboACRFFlag = (PairComboACRFFlag)wr.GetInt();

                // The count is read as an unsigned 16-bit value, so at most 65535 frequencies are
                // allocated. A count of zero gives an empty array and no reads.
                output.TotalSweepPoints = wr.GetUShort();
                output.SweepFreq = new int[output.TotalSweepPoints];
                for (int i = 0; i < output.TotalSweepPoints; ++i)
                {
                    output.SweepFreq[i] = wr.GetInt();
                }

                output.IL3dBFreq = wr.GetShort();
                output.IL4dBFreq = wr.GetShort();
            }
            return TPDXError.NoError;
        }

        public TPDXError SerializeBlock(in ICuTestSettings input, ref TPDXBlock block)
        {
            MemoryStream ms = new MemoryStream();
            using (IQtDataSerializer wr = new QtBigEndianSerializer(ms))
            {
                wr.SetString(input.LimitName);
                wr.SetString(input.LimitStandard);
                wr.SetString(input.LimitGrade.ToString());
                wr.SetString(input.LimitInterface.ToString());
                wr.SetString(input.WiringColor.ToString());
                wr.SetString(input.WiringConstruction.ToString());
                wr.SetString(input.TestType.ToString());
                wr.SetString(input.PairType.ToString());
                wr.SetInt((int)input.PairWiseFlag);
                wr.SetInt((int)input.PairComboFlag);
                wr.SetInt((int)input.PairComboACRFFlag);

                // TotalSweepPoints must lie in 0..65535 and SweepFreq must have at least that many
                // entries. Otherwise the count written and the number of ints written disagree, or
                // indexing throws.
                wr.SetUShort((ushort)input.TotalSweepPoints);
                for (int i = 0; i < input.TotalSweepPoints; ++i)
                    wr.SetInt(input.SweepFreq[i]);

                wr.SetShort(input.IL3dBFreq);
                wr.SetShort(input.IL4dBFreq);
            }

            block.SetBlockValue(1, ms.ToArray());

            return TPDXError.NoError;
        }
    }
}
