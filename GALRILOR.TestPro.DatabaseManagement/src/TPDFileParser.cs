using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.TPD;
using GALRILOR.TestPro.DatabaseManagement.TPDX;
using System.IO;

namespace GALRILOR.TestPro.DatabaseManagement
{
	/// <summary>
	/// Sends a result file to the TPD or TPDX parser, chosen by file extension or by header bytes.
	/// </summary>
	public class TPDFileParser : ITPDFileParser
	{
		private readonly ITPDParser _tpdParser;
		private readonly ITPDXParser _tpdxParser;

		public TPDFileParser()
		{
			_tpdParser = new TPDParser();
			_tpdxParser = new TPDXParser();
		}

		public TPDError Parse(string filename, out ITestResult testResult, bool onlySummary)
		{
            //if it's a TPD do something
			switch (Path.GetExtension(filename))
			{
				case ".tpd":
					return _tpdParser.Parse(filename, out testResult, onlySummary);
                //if it's a TPDX
				case ".tpdx":
					return _tpdxParser.Parse(filename, out testResult, onlySummary);
                //else name it invalid
				default:
					testResult = null;
					return TPDError.InvalidExtension;
			}
		}

		public TPDError Parse(byte[] rawData, out ITestResult testResult, bool onlySummary)
		{
		    //if the code is all there it's a tpdx so we do the first,
		    // else it's a tpd so we do the second.
		    if (isTPDX(rawData)) {
		        return _tpdxParser.Parse(rawData, out testResult, onlySummary);
		    }
			return _tpdParser.Parse(rawData, out testResult, onlySummary);
		}

		/// <summary>
		/// True only when the first four bytes equal the TPDX header. Null or shorter input goes to
		/// the TPD parser.
		/// </summary>
		private bool isTPDX(byte[] rawData) {
		    return rawData != null &&
		           rawData.Length >= 4 &&
		           rawData[0] == 0x2F &&
		           rawData[1] == 0x54 &&
		           rawData[2] == 0x50 &&
		           rawData[3] == 0x44;
		}
	}
}
