/*
 * Holds one tagged TPDX record and moves it to and from a stream as tag, version, length, payload
 * and CRC. SetBlockValue computes the CRC on the raw bytes. SerializeBlock compresses only the
 * payload, and DeserializeBlock decompresses before checking the CRC.
 */
namespace GALRILOR.TestPro.DatabaseManagement.TPDX
{
	using System;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces;
	using GALRILOR.TestPro.SharedKernel;

	public class TPDXBlock
	{
		private readonly ICompression _compression = new QtCompression();

		public TPDXTag Tag { get; set; }
		public ushort Version { get; set; }
		public uint Length { get; set; }
		public byte[] Value { get; set; }
		public ushort CRC16 { get; set; }

		public void SetBlockValue(ushort version, byte[] value)
		{
			Version = version;
			Length = (uint)value.Length;
			Value = value;
			CRC16 = QtCRC16.GetCheckSum(Value);
		}

		public TPDXError DeserializeBlock(IQtDataSerializer reader)
		{
			Tag = (TPDXTag)reader.GetInt();
			Version = reader.GetUShort();
			Length = reader.GetUInt();
			// Length first counts the compressed bytes in the stream. After decompression it is
			// reset to the expanded size.
			Value = reader.GetBytes((int)Length);
			CRC16 = reader.GetUShort();
			Value = _compression.DecompressData(Value);
			Length = (uint)Value.Length;

			if (QtCRC16.GetCheckSum(Value) != CRC16)
			{
				return TPDXError.CRCError;
			}

			return TPDXError.NoError;
		}

		public TPDXError SerializeBlock(IQtDataSerializer writer)
		{
			// Value is replaced by its compressed form, so after this call Value and Length
			// describe the stored bytes.
			Value = _compression.CompressData(Value);
			Length = (uint)Value.Length;

			writer.SetInt((int)Tag);
			writer.SetUShort(Version);
			writer.SetUInt(Length);
			writer.SetBytes(Value);
			writer.SetUShort(CRC16);
			return TPDXError.NoError;
		}

		public int GetSize() { return sizeof(int) + sizeof(ushort) + sizeof(uint) + Value.Length + sizeof(ushort); }
	}
}
