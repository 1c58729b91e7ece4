/*
 * Contract for an SNR check at one connection speed: a connected flag, a nullable value for each
 * of pairs A to D, and a limit.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Validator
{
    public interface ISNRResult
    {
        NetworkConnectionSpeed ConnectionSpeed { get; set; }
        bool IsConnected { get; set; }
        double? PairA { get; set; }
        double? PairB { get; set; }
        double? PairC { get; set; }
        double? PairD { get; set; }
        double Limit { get; set; }
    }
}
