/*
 * Converts a copper wiremap result to and from a TPDX block payload. The layout is the result
 * name, a shield flag and two shield fault distances, then a short wire count. For each wire it
 * holds two fault distances, a short connection count and one int per connection. Reader and
 * writer walk this layout in the same nested order.
 */
namespace GALRILOR.TestPro.DatabaseManagement.TPDX.Serializers
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using GALRILOR.TestPro.DatabaseManagement.DTOs;
	using GALRILOR.TestPro.DatabaseManagement.Enums;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces;
	using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;

	public class CopperWiremapResultSerializer : IBlockSerializer<ICuWiremapResult>
	{
		#region IBlockSerializer<ICuWiremapResult> Members

		public TPDXError DeserializeBlock(in TPDXBlock block, out ICuWiremapResult output)
		{
			output = new WiremapResult();
			using (IQtDataSerializer reader = new QtBigEndianSerializer(new MemoryStream(block.Value)))
			{
				// Enum.Parse throws if the stored text is not a ResultType name.
				output.Result = (ResultType)Enum.Parse(typeof(ResultType), reader.GetString());
				output.IsACShieldGood = reader.GetBool();
				output.ACShieldLocalFaultDistance = reader.GetFloat();
				output.ACShieldRemoteFaultDistance = reader.GetFloat();

				output.NoWires = reader.GetShort();
				output.IWireResults = new List<ICuWireResult>();

				// Each WireResult is added before its fields are set, so index i refers to the
				// entry just appended.
				for (int i = 0; i < output.NoWires; i++)
				{
					output.IWireResults.Add(new WireResult());
					output.IWireResults[i].LocalFaultDistance = reader.GetFloat();
					output.IWireResults[i].RemoteFaultDistance = reader.GetFloat();
					short noConnectingWires = reader.GetShort();

					output.IWireResults[i].ConnectingWires = new List<Connection>();

					for (int j = 0; j < noConnectingWires; j++)
					{
						output.IWireResults[i].ConnectingWires.Add((Connection)reader.GetInt());
					}
				}
			}

			return TPDXError.NoError;
		}

		public TPDXError SerializeBlock(in ICuWiremapResult input, ref TPDXBlock block)
		{
			var stream = new MemoryStream();
			using (IQtDataSerializer writer = new QtBigEndianSerializer(stream))
			{
				writer.SetString(input.Result.ToString());
				writer.SetBool(input.IsACShieldGood);
				// Distances are written as 4-byte floats, which matches the GetFloat reads.
				writer.SetFloat((float)input.ACShieldLocalFaultDistance);
				writer.SetFloat((float)input.ACShieldRemoteFaultDistance);
				writer.SetShort(input.NoWires);

				// The input must hold at least NoWires entries. Each wire's connection count is
				// taken from its own list rather than stored separately.
				for (int i = 0; i < input.NoWires; i++)
				{
					writer.SetFloat((float)input.IWireResults[i].LocalFaultDistance);
					writer.SetFloat((float)input.IWireResults[i].RemoteFaultDistance);
					int noConnectingWires = input.IWireResults[i].ConnectingWires.Count;
					writer.SetShort((short)noConnectingWires);

					for (int j = 0; j < noConnectingWires; j++)
					{
						writer.SetInt((int)input.IWireResults[i].ConnectingWires[j]);
					}
				}
			}

			block.SetBlockValue(1, stream.ToArray());
			return TPDXError.NoError;
		}

		#endregion
	}
}
