/*
 * Contract for validator limits: the connection speed and PoE standard, plus one value each for
 * TenG, FiveG, TwoFiveG, OneG and OneHundred.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Validator
{
    public interface IValidatorLimit
    {
        NetworkConnectionSpeed ConnectionSpeed { get; set; }
        double TenG { get; set; }
        double FiveG { get; set; }
        double TwoFiveG { get; set; }
        double OneG { get; set; }
        double OneHundred { get; set; }
        PoEStandard PoEStandard { get; set; }
    }
}
