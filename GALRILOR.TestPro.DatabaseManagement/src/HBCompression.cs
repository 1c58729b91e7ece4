using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GALRILOR.TestPro.DatabaseManagement
{
	/// <summary>
	/// Packs a curve as a 16-bit start value in tenths, then one 4-bit step code per later sample,
	/// two codes per byte, low nibble first.
	/// </summary>
	public class HBCompression
	{
		/// <summary>
		/// Maps each step code to the delta it adds. The 16 codes fill one nibble.
		/// </summary>
		private readonly Dictionary<int, float> _compTable;

		public HBCompression()
		{
			_compTable = new Dictionary<int, float>();
			_compTable.Add(0, 0);
			_compTable.Add(1, (float) 0.1);
			_compTable.Add(2, (float) -0.1);
			_compTable.Add(3, (float) 0.3);
			_compTable.Add(4, (float) -0.3);	
			_compTable.Add(5, (float) 0.7);
			_compTable.Add(6, (float) -0.7);
			_compTable.Add(7, (float) 1.1);
			_compTable.Add(8, (float) -1.1);
			_compTable.Add(9, (float) 1.5);
			_compTable.Add(10, (float) -1.5);
			_compTable.Add(11, (float) 1.9);
			_compTable.Add(12, (float) -1.9);
			_compTable.Add(13, (float) 2.4);
			_compTable.Add(14, (float) -2.4);
			_compTable.Add(15, (float) 2.9);
		}

		public List<float> Decode(byte[] encoded,int? size = null)
		{
			List<float> datas = new List<float>();
			using (Stream io = new MemoryStream(encoded)){
				float first = BitConverter.ToInt16(new byte[] { (byte)io.ReadByte(), (byte)io.ReadByte() }, 0) * (float) 0.1;
				datas.Add((float)Math.Round(first,4));

				for (int i = 2; i < io.Length; i++)
				{
					datas.Add((float)Math.Round((datas.Last() + _compTable[(encoded[i] & 15)]),4));
					// With size null every high nibble is decoded. A
					// size keeps the padding nibble of an even-length curve from being read as a
					// sample.
					if (size == null || datas.Count < size){
						datas.Add((float)Math.Round((datas.Last() + _compTable[(encoded[i] >> 4)]),4));
					}
				}
				
				return datas;
			}
		}

        //we give to this function the float array you wan to encode (see the Decode function to know what need to be the data)
		public List<byte> Encode(float[] data)
		{
			List<byte> datas = new List<byte>();

			// iter follows the decoded value rather than the input. Each step is picked from where
			// Decode will be, so rounding error does not pile up. Example: [1.0, 1.1, 0.8] gives
			// bytes 0A 00 41.
			float iter = data[0];
			// The start value is truncated to whole tenths. Empty data throws here.
			datas.AddRange(BitConverter.GetBytes((short) (data[0] * 10)));

			for (int i = 1; i < data.Length; i+=2) {
				byte encoded;
				// With an even sample count the last sample fills a byte alone. Its high nibble
				// stays 0, which is a zero step.
				if (i == data.Length - 1) {
					encoded = (byte)GetClosestEncoder(data[i] - iter);
					iter+=_compTable[encoded];
				} else {
					encoded = (byte)GetClosestEncoder(data[i] - iter);
					iter+=_compTable[encoded];
					encoded += (byte)(GetClosestEncoder(data[i+1] - iter) << 4);
					iter+=_compTable[(encoded >> 4)];
				}
				datas.Add(encoded);
			}
			return datas;
		}

		public int GetCompressionSize(int dataSize)
		{
			// Matches Encode, which gives 2 + n/2 bytes rounded down. For example, 5 samples give
			// 4 bytes.
			return (int) (dataSize*0.5 + 2);
		}

		private int GetClosestEncoder(float value)
		{
			int key = 0;
            //start at some empty value
			double diff = 999;
			foreach (var compTable in _compTable)
			{
                //find the result closest abs to 0 (the one with value the cloest)
				float tmp = Math.Abs(value - compTable.Value);
				// Strict less-than keeps the first of two equally close steps. Differences beyond
				// ±2.9 get an extreme code, and later samples catch up through iter.
				if (tmp < diff)
				{
					key = compTable.Key;
					diff = tmp;
				}
			}
			return key;
		}
	}
}
