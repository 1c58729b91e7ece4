namespace GALRILOR.TestPro.DatabaseManagement.TPDX
{
    /// <summary>
    /// List of possible errors when trying to parse a TPDX file
    /// </summary>
    public enum TPDXError
    {
        /// <summary>
        /// NoError must stay first, so that a default TPDXError means success. Every other value
        /// stops parsing for its own reason.
        /// </summary>
        NoError,                // No error (no kind of exception)
        IdentificationError,    // Invalid format
        CRCError,               // CRC is not matched
        NoData,                 // Parsing stopped suddenly when there is no more data to read
        InvalidFileSize,        // Filesize is not compatible with specified one in the format
        BlockNotSupported       // Found a block which is not supported in my parser class.
    }
}
