/*
 * Holds a TPDX container in memory as a map from tag to raw block and moves it to and from bytes.
 * The stream starts with the four identification characters, a big-endian version and a CRC over
 * those six bytes, followed by blocks until the stream ends. Typed values enter and leave only
 * through SetBlock and GetBlock, which pick a serializer per type from BlockSerializerFactory.
 */
namespace GALRILOR.TestPro.DatabaseManagement.TPDX
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces;
	using GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers;

	public class TPDXTestResult
	{
		private readonly char[] TPDX_IDENTIFICATION = { '/', 'T', 'P', 'D' };
		private readonly Dictionary<TPDXTag, TPDXBlock> _blocks = new Dictionary<TPDXTag, TPDXBlock>();

		public TPDXTestResult()
		{
			Version = 1;
		}

		public TPDXTestResult(string filename)
		{
			Load(filename);
		}

		public TPDXTestResult(byte[] rawData)
		{
			Load(rawData);
		}

		public ushort Version { get; private set; }

		public TPDXError Load(string filename)
		{
			return Load(File.ReadAllBytes(filename));
		}

		public TPDXError Load(byte[] rawData)
		{
			using (IQtDataSerializer reader = new QtBigEndianSerializer(new MemoryStream(rawData)))
			{
				// Compares the first four bytes, decoded as UTF-8, with the identification
				// characters.
				byte[] fileIdentification = reader.GetBytes(TPDX_IDENTIFICATION.Length);
				if (!TPDX_IDENTIFICATION.SequenceEqual(Encoding.UTF8.GetString(fileIdentification).ToCharArray()))
				{
					return TPDXError.IdentificationError;
				}

				Version = reader.GetUShort();
				ushort crc16 = reader.GetUShort();
				// Reversing BitConverter's bytes gives big-endian order on a little-endian host,
				// so the CRC input matches the six header bytes that Save hashes.
				byte[] versionBytes = BitConverter.GetBytes(Version).Reverse().ToArray();
				byte[] fileIdBytes = fileIdentification.ToArray();
				ushort crc = QtCRC16.GetCheckSum(fileIdBytes.Concat(versionBytes).ToArray());
				if (crc16 != crc)
				{
					return TPDXError.CRCError;
				}

				// The body runs before the end test, so at least one block is read after the
				// header. A block whose tag was already seen makes Dictionary.Add throw.
				do
				{
					var block = new TPDXBlock();
					TPDXError errorBlock = block.DeserializeBlock(reader);
					if (errorBlock != TPDXError.NoError)
					{
						return errorBlock;
					}

					_blocks.Add(block.Tag, block);
				} while (reader.GetBaseStream().Position != reader.GetBaseStream().Length);
			}

			return TPDXError.NoError;
		}

		public TPDXError Save(string filename)
		{
			MemoryStream stream = Save();

			using (var fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
			{
				new MemoryStream(stream.ToArray()).WriteTo(fileStream);
			}

			return TPDXError.NoError;
		}

		private MemoryStream Save()
		{
			var stream = new MemoryStream();

			using (IQtDataSerializer writer = new QtBigEndianSerializer(stream))
			{
				//Write identification
				writer.SetBytes(TPDX_IDENTIFICATION.ToList().ConvertAll(i => (byte)i).ToArray());
				writer.SetUShort(Version);

				// Computed while the stream holds just the identification and version, which is
				// exactly what Load recomputes.
				ushort crc = QtCRC16.GetCheckSum(stream.ToArray());
				// Write CRC
				writer.SetUShort(crc);

				//Write blocks
				foreach (TPDXBlock block in _blocks.Values)
				{
					block.SerializeBlock(writer);
				}
			}

			return stream;
		}

		public TPDXError Save(out byte[] rawData)
		{
			MemoryStream stream = Save();
			rawData = stream.ToArray();
			return TPDXError.NoError;
		}

		public TPDXError GetBlock<T>(TPDXTag tag, out T output)
		{
			output = default(T);
			if (!_blocks.ContainsKey(tag))
			{
				return TPDXError.BlockNotSupported;
			}

			IBlockSerializer<T> serializer = BlockSerializerFactory.Create<T>();
			TPDXBlock block = _blocks[tag];

			return serializer.DeserializeBlock(block, out output);
		}

		/// <summary>
		/// Any existing block for the tag is removed first, so a failed serialization leaves no
		/// block under that tag.
		/// </summary>
		public TPDXError SetBlock<T>(TPDXTag tag, in T input)
		{
			if (_blocks.ContainsKey(tag))
			{
				_blocks.Remove(tag);
			}

			var block = new TPDXBlock();
			TPDXError result = BlockSerializerFactory.Create<T>().SerializeBlock(input, ref block);
			if (result == TPDXError.NoError)
			{
				block.Tag = tag;
				_blocks.Add(tag, block);
			}

			return result;
		}
	}
}
