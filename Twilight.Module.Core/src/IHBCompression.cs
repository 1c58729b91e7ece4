/*
 * Declares a float-to-byte encoder, its decoder with an optional element count, and a size query.
 */
using System.Collections.Generic;

namespace Twilight.Module.Core
{
    public interface IHBCompression
    {
        List<byte> Encode(float[] data);

        List<float> Decode(byte[] encoded, int? size = null);

        int GetCompressionSize(int dataSize);
    }
}
