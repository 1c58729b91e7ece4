/*
 * Turns a compressed test-result file or byte array into an ITestResult. The bytes are first
 * inflated and then read in order through a little-endian serializer. The stream holds the format
 * version, the common header, the local and remote device blocks, the local and remote adapter
 * blocks, and finally a test-type-specific body. The converter registered for the test type reads
 * that body. The overall ResultType is then copied from whichever typed result the converter
 * filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using GALRILOR.TestPro.DatabaseManagement.DTOs;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.TPD.Serializers;

namespace GALRILOR.TestPro.DatabaseManagement.TPD
{
    public class TPDParser : ITPDParser
    {
        /// <summary>
        /// Maps each supported test type to the converter for its body. A test type not listed here
        /// makes the dictionary lookup in Parse throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<TestType, IResultConverter> _converters;

        public TPDParser()
        {
            _converters = new Dictionary<TestType, IResultConverter>
            {
                {TestType.BaseT, new BaseTConverter()},
                {TestType.NBaseT, new ValidatorConverter()},
                {TestType.CopperCertifier, new CopperCertifierConverter()},
                {TestType.FiberCertifier, new FiberCertifierConverter()},
                {TestType.NetworkTestCertifier, new NetworkTestCertifierConverter()}
            };
        }

        /// <summary>
        /// Reads the whole file into memory and passes it to the byte-array overload. An empty file
        /// returns InvalidSize, leaving testResult as an empty TestResult.
        /// </summary>
        public TPDError Parse(string filename, out ITestResult testResult, bool onlySummary)
        {
            testResult = new TestResult();
            using (System.IO.FileStream fileStream = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                Byte[] rawData = new byte[fileStream.Length];
                fileStream.Read(rawData, 0, (int)fileStream.Length);

                if (fileStream.Length == 0)
                    return TPDError.InvalidSize;
                return Parse(rawData, out testResult, onlySummary);
            }
        }

        /// <summary>
        /// Rejects an unsupported version before reading anything else, leaving testResult as a
        /// fresh TestResult that holds only defaults. The header and blocks are read strictly in
        /// stream order, and the converter continues from the position they leave.
        /// </summary>
        public TPDError Parse(byte[] rawData, out ITestResult testResult, bool onlySummary)
        {
            testResult = new TestResult();
            using (var binaryReader = new BinaryReader(new MemoryStream(DecompressData(rawData))))
            {                
                IQtDataSerializer serializer = new QtLittleEndianSerializer(binaryReader);
                var version = (ResultVersion)serializer.GetInt();
                if (!IsVersionCompatible(version)) return TPDError.VersionIncompatible;
                testResult.TestType = (TestType)serializer.GetInt();
                testResult.Label = serializer.GetString();
                testResult.TestTime = serializer.GetDateTime();
		        testResult.SiteName = serializer.GetString();
                // A header string between the site name and the operator is read and discarded, so
                // the operator is taken from the right position.
                serializer.GetString();
                testResult.Operator = serializer.GetString();

                // The first device block is stored as local and the second as remote; the two
                // adapter blocks follow in the same order.
                DeserializeDeviceInfo(serializer, out IDeviceInformation deviceInformation);
                testResult.ILocalDevice = deviceInformation;
                DeserializeDeviceInfo(serializer, out IDeviceInformation deviceInformation1);
                testResult.IRemoteDevice = deviceInformation1;

                DeserializeAdapterInfo(version, serializer, out IAdapterInformation adapterInformation);
                testResult.ILocalAdapter = adapterInformation;
                DeserializeAdapterInfo(version, serializer, out IAdapterInformation adapterInformation1);
                testResult.IRemoteAdapter = adapterInformation1;
                // A new set of converters for each file: CopperCertifierConverter keeps the objects
                // it hands out in fields, so reusing it would change earlier results.
                new TPDParser()._converters[testResult.TestType].Deserialize(version, serializer, ref testResult, onlySummary);
                // The verdict the converter read; BASE-T and NBASE-T results hold none.
                testResult.ResultType = testResult.ICuTestResult?.OverallResult ?? testResult.IFxTestResult?.OverallResult ?? testResult.INwTestResult?.Result ?? testResult.ResultType;
            }

            return TPDError.NoError;
        }

        private byte[] CompressData(byte[] bin)
        {
            var msi = new MemoryStream(bin);
            var mso = new MemoryStream();
            var gs = new DeflateStream(mso, CompressionMode.Compress);
            msi.CopyTo(gs);
            gs.Close();
            return mso.ToArray();
        }
        /// <summary>
        /// Skips the first six bytes, inflates the rest as a raw Deflate stream and returns the
        /// uncompressed bytes. Input shorter than six bytes makes RemoveRange throw
        /// ArgumentException.
        /// </summary>
        private byte[] DecompressData(byte[] bin)
        {
            long qt_header_size = 6;
            var amountOfBytesToRemove = qt_header_size;
            var rawListData = new List<byte>();
            rawListData.AddRange(bin);
            rawListData.RemoveRange(0, (int)amountOfBytesToRemove);
            var msi = new MemoryStream(rawListData.ToArray());
            var mso = new MemoryStream();
            var gs = new DeflateStream(msi, CompressionMode.Decompress);

            gs.CopyTo(mso);
            return mso.ToArray();
        }
        /// <summary>
        /// Accepts only the versions listed. Any other value, including a number with no named
        /// member, returns false.
        /// </summary>
        private bool IsVersionCompatible(ResultVersion version)
        {
            switch (version)
            {
                case ResultVersion.V_0_1_3_0:
                case ResultVersion.V_0_2_0_0:
                case ResultVersion.V_0_2_1_0:
                case ResultVersion.V_0_2_2_0:
                case ResultVersion.V_0_2_3_0:
                case ResultVersion.V_0_2_4_0:
                case ResultVersion.V_0_2_5_0:
                case ResultVersion.V_0_2_6_0:
                case ResultVersion.V_0_2_7_0:
                case ResultVersion.V_0_2_8_0:
                case ResultVersion.V_0_2_9_0:
                case ResultVersion.V_0_3_0_0:
                case ResultVersion.V_0_3_2_0:
                case ResultVersion.V_0_3_3_0:
                case ResultVersion.V_0_3_4_0:
                case ResultVersion.V_0_3_5_0:
                case ResultVersion.V_0_3_6_0:
                case ResultVersion.V_0_3_7_0:
                case ResultVersion.V_0_3_8_0:
                case ResultVersion.V_0_3_9_0:
                case ResultVersion.V_0_4_0_0:
                case ResultVersion.V_0_4_1_0:
                    {
                        return true;
                    }
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Reads five strings and one date in the initializer's order, which is the stream order.
        /// </summary>
        private TPDError DeserializeDeviceInfo(in IQtDataSerializer serializer, out IDeviceInformation deviceInformation)
        {
            deviceInformation = new DeviceInformation
            {
                DeviceType = serializer.GetString(),
                SerialNo = serializer.GetString(),
                SWVersion = serializer.GetString(),
                HwRevisionNo = serializer.GetString(),
                FactoryCalibrationDate = serializer.GetDate(),
                SerialNoCoupledUnit = serializer.GetString()
            };
            return TPDError.NoError;
        }

        /// <summary>
        /// Reads a ushort version, an int adapter ID and two more ushorts. Records from V_0_3_6_0
        /// onward also carry a calibration date; this check relies on the numeric order of the
        /// ResultVersion values.
        /// </summary>
        private TPDError DeserializeAdapterInfo(in ResultVersion version, in IQtDataSerializer serializer, out IAdapterInformation adapterInformation)
        {
            adapterInformation = new AdapterInformation
            {
                Version = serializer.GetUShort(),
                AdapterID = (AdapterID)serializer.GetInt(),
                SerialNo = serializer.GetUShort(),
                AdapterCount = serializer.GetUShort()
            };
            if (version >= ResultVersion.V_0_3_6_0)
            {
                adapterInformation.CalibrationDate = serializer.GetDate();
            }
            // An adapter ID with no named member is replaced by PROBE_NO_PROBE. Its bytes have
            // already been read, so the stream position is unaffected.
            if (!Enum.IsDefined(typeof(AdapterID), adapterInformation.AdapterID))
            {
                adapterInformation.AdapterID = AdapterID.PROBE_NO_PROBE;
            }
            return TPDError.NoError;
        }
    }
}
