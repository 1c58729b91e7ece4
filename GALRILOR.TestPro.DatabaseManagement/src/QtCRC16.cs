/*
 * Computes a 16-bit checksum by folding each byte through the 16-entry table as two 4-bit steps,
 * low nibble first, then inverting the register.
 */
namespace GALRILOR.TestPro.DatabaseManagement
{
	/// <summary>
	/// CRC-16 implemented as stated in Qt source, strange but ok :p
	/// </summary>
	public static class QtCRC16
    {
        private static readonly ushort[] CRC_TABLE = {
			0x0000, 0x1081, 0x2102, 0x3183,
			0x4204, 0x5285, 0x6306, 0x7387,
			0x8408, 0x9489, 0xa50a, 0xb58b,
			0xc60c, 0xd68d, 0xe70e, 0xf78f
		};

		public static ushort GetCheckSum(byte[] data) {
            ushort CRC = 0xFFFF;

			foreach (byte b in data)
            {
                var chr = (ushort)b;
                CRC = (ushort)(((CRC >> 4) & 0x0FFF) ^ CRC_TABLE[(CRC ^ chr) & 0x000F]);

	            // The shift exposes the high nibble for the second table step.
	            chr >>= 4;
                CRC = (ushort)(((CRC >> 4) & 0x0FFF) ^ CRC_TABLE[(CRC ^ chr) & 0x000F]);
            }
			// Empty data skips the loop, so ~0xFFFF returns 0.
			return (ushort)~CRC;
		}
	}
}
