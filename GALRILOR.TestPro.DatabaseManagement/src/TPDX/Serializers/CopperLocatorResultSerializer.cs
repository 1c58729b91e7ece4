/*
 * Converts a copper locator result to and from a TPDX block payload. The payload is a short pair
 * count, an int point count and a float step size, followed by the points of each pair, stored
 * pair by pair as big-endian floats.
 */
namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
	using System.IO;
	using GALRILOR.TestPro.DatabaseManagement.DTOs;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;

	public class CopperLocatorResultSerializer : IBlockSerializer<ICuLocatorResult>
	{
		#region IBlockSerializer<ICuLocatorResult> Members

		public TPDXError DeserializeBlock(in TPDXBlock block, out ICuLocatorResult output)
		{
			output = new LocatorResult();
			using (IQtDataSerializer reader = new QtBigEndianSerializer(new MemoryStream(block.Value)))
			{
				output.NoPairs = reader.GetShort();
				output.TotalLocatorPoints = reader.GetInt();
				output.StepSize = reader.GetFloat();

				// Rejects counts the block cannot hold, before any arrays are allocated. For
				// example, 4 pairs of 100 points need 1600 bytes left after the header. The
				// product is taken as long so large counts cannot overflow int. The check is
				// skipped when either count is zero or below.
				long remainingBytes = reader.GetBaseStream().Length - reader.GetBaseStream().Position;
				if (output.NoPairs > 0 && output.TotalLocatorPoints > 0 &&
				    (long)output.NoPairs * output.TotalLocatorPoints * sizeof(float) > remainingBytes)
				{
					throw new InvalidDataException("Locator point count exceeds the size of the block.");
				}

				output.Data = new float[output.NoPairs][];

				for (int i = 0; i < output.NoPairs; i++)
				{
					output.Data[i] = new float[output.TotalLocatorPoints];
					for (int j = 0; j < output.TotalLocatorPoints; j++)
					{
						output.Data[i][j] = reader.GetFloat();
					}
				}
			}

			return TPDXError.NoError;
		}

		public TPDXError SerializeBlock(in ICuLocatorResult input, ref TPDXBlock block)
		{
			var stream = new MemoryStream();
			using (IQtDataSerializer writer = new QtBigEndianSerializer(stream))
			{
				writer.SetShort(input.NoPairs);
				writer.SetInt(input.TotalLocatorPoints);
				writer.SetFloat(input.StepSize);

				// Each Data row must hold at least TotalLocatorPoints values.
				for (int i = 0; i < input.NoPairs; i++)
				{
					for (int j = 0; j < input.TotalLocatorPoints; j++)
					{
						writer.SetFloat(input.Data[i][j]);
					}
				}
			}

			block.SetBlockValue(1, stream.ToArray());
			return TPDXError.NoError;
		}

		#endregion
	}
}
