/*
 * Reads a general test-result block into a TestResult. The initializer's assignments run in source
 * order, so the bytes are read as the label, a date-time, a ushort test type, and then the
 * result-type, operator and site-name strings. Reordering the assignments changes what is read.
 */
using Twilight.TPDXParser.BlockUnit.GeneralUnit.Models;
using Twilight.TPDXParser.BlockUnit.Models;

namespace Twilight.TPDXParser.BlockUnit.GeneralUnit
{
    public class General_v1 : IBlockParser
    {
        public BlockData Deserialize(IRawResultSerializerTPDX _serializer)
        {
            return new TestResult
            {
                Label = _serializer.GetString(),
                TestTime = _serializer.GetDateTime(),
                TestType = (TestType)_serializer.GetUShort(),
                ResultType = _serializer.GetString(),
                Operator = _serializer.GetString(),
                SiteName = _serializer.GetString()
            };
        }
    }
}
