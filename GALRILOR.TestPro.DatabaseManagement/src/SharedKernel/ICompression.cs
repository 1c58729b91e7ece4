namespace GALRILOR.TestPro.SharedKernel
{
    /// <summary>
    /// Compresses and decompresses a whole block of bytes.
    /// </summary>
    public interface ICompression
    {
        byte[] CompressData(byte[] data);
        byte[] DecompressData(byte[] data);
    }
}
