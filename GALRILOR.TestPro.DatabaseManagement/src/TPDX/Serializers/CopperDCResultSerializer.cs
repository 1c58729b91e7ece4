/*
 * Converts a DC copper result to and from the byte payload of a TPDX block, using the big-endian
 * Qt serializer. The payload is a short pair count, then four groups in fixed order: one result
 * name per pair, then all data values, all limits and all margins. Both methods must keep this
 * order.
 */
namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
	using System;
	using System.IO;
	using GALRILOR.TestPro.DatabaseManagement.DTOs;
	using GALRILOR.TestPro.DatabaseManagement.Enums;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;

	public class CopperDCResultSerializer : IBlockSerializer<ICuDCResult>
	{
		#region IBlockSerializer<ICuDCResult> Members

		/// <summary>
		/// Builds a DCResult whose arrays are sized by the leading count. For NoPairs 2 the reader
		/// takes a short, then two strings, then 2 floats each for Data, Limit and Margin.
		/// Enum.Parse throws if a stored name is not a ResultType member.
		/// </summary>
		public TPDXError DeserializeBlock(in TPDXBlock block, out ICuDCResult output)
		{
			output = new DCResult();
			using (IQtDataSerializer reader = new QtBigEndianSerializer(new MemoryStream(block.Value)))
			{
				output.NoPairs = reader.GetShort();
				output.Results = new ResultType[output.NoPairs];
				output.Data = new float[output.NoPairs];
				output.Limit = new float[output.NoPairs];
				output.Margin = new float[output.NoPairs];

				for (int i = 0; i < output.NoPairs; i++)
				{
					output.Results[i] = (ResultType)Enum.Parse(typeof(ResultType), reader.GetString());
				}

				for (int i = 0; i < output.NoPairs; i++)
				{
					output.Data[i] = reader.GetFloat();
				}

				for (int i = 0; i < output.NoPairs; i++)
				{
					output.Limit[i] = reader.GetFloat();
				}

				for (int i = 0; i < output.NoPairs; i++)
				{
					output.Margin[i] = reader.GetFloat();
				}
			}

			return TPDXError.NoError;
		}

		public TPDXError SerializeBlock(in ICuDCResult input, ref TPDXBlock block)
		{
			var stream = new MemoryStream();
			using (IQtDataSerializer writer = new QtBigEndianSerializer(stream))
			{
				writer.SetShort(input.NoPairs);

				for (int i = 0; i < input.NoPairs; i++)
				{
					writer.SetString(input.Results[i].ToString());
				}

				for (int i = 0; i < input.NoPairs; i++)
				{
					writer.SetFloat(input.Data[i]);
				}

				for (int i = 0; i < input.NoPairs; i++)
				{
					writer.SetFloat(input.Limit[i]);
				}

				for (int i = 0; i < input.NoPairs; i++)
				{
					writer.SetFloat(input.Margin[i]);
				}
			}

			// Stamps version 1 and computes the block CRC over these uncompressed bytes.
			block.SetBlockValue(1, stream.ToArray());
			return TPDXError.NoError;
		}

		#endregion
	}
}
