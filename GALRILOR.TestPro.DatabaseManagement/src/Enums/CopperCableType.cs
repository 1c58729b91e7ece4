/*
 * Cable construction codes 0 to 11, held by ICuCable.CableType, with COAX last.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Enums
{
    public enum CopperCableType
    { 
        UTP = 0,
        FTP = 1,
        STP = 2,
        SSTP = 3,
        SFTP = 4,
        FUTP = 5,
        FFTP = 6,
        UUTP = 7,
        ScTP = 8,
        SFUTP = 9,
        UFTP = 10,
        COAX = 11,
    }
}
