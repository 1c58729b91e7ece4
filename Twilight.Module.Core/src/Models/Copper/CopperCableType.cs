namespace Twilight.Module.Core.Models.Copper
{
    /// <summary>
    /// This enum represents the cable types for copper test results. 
    /// </summary>
    public enum CopperCableType   
    {
        /// <summary>
        /// COAX is 11. Any insertion before it changes its value.
        /// </summary>
        UTP = 0,
        FTP,
        STP,
        SSTP,
        SFTP,
        FUTP,
        FFTP,
        UUTP,
        ScTP,
        SFUTP,
        UFTP,
        COAX
    }
}
