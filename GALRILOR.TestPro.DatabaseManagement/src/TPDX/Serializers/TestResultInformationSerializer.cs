/*
 * Stores a test result's label, test time, result type, operator and site name, in that order, in
 * a TPDXBlock payload using big-endian Qt encoding. The time uses Qt date-time encoding, which
 * keeps the calendar date and time of day but not the DateTimeKind.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using System;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
    public class TestResultInformationSerializer : IBlockSerializer<ITestResult>
    {
        public TPDXError DeserializeBlock(in TPDXBlock block, out ITestResult output)
        {
            output = new DTOs.TestResult();

            using (var serializer = new QtBigEndianSerializer(new MemoryStream(block.Value)))
            {              
                // Null or empty strings are written as the null marker and read back as empty, so
                // a null Operator or SiteName comes back as an empty string.
                output.Label = serializer.GetString();
                output.TestTime = serializer.GetDateTime();
                output.ResultType = (Enums.ResultType)Enum.Parse(typeof(Enums.ResultType), serializer.GetString());
                output.Operator = serializer.GetString();
                output.SiteName = serializer.GetString();               
            }

            return TPDXError.NoError;
        }

        public TPDXError SerializeBlock(in ITestResult input, ref TPDXBlock block)
        {
            var stream = new MemoryStream();
            using (var serializer = new QtBigEndianSerializer(stream))
            {
                serializer.SetString(input.Label);
                serializer.SetDateTime(input.TestTime);
                serializer.SetString(input.ResultType.ToString());
                serializer.SetString(input.Operator);
                serializer.SetString(input.SiteName);
            }

            block.SetBlockValue(version: 1, value: stream.ToArray());
            return TPDXError.NoError;
        }
    }
}
