/*
 * Contract for a PoE test result: whether a PSE was detected, its type and allocated power, the
 * PoE standard, PD class and cable pairing, and the measured voltage, current and power.
 */
namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Validator
{
    public interface IPoEResult
    {
        bool IsPseDetected { get; set; }
        GALRILOR.TestPro.DatabaseManagement.Enums.PSEType PSEType { get; set; }
        double PSEAllocPwr { get; set; }
        GALRILOR.TestPro.DatabaseManagement.Enums.PoEStandard Standard { get; set; }
        GALRILOR.TestPro.DatabaseManagement.Enums.PDClass PDClass { get; set; }
        GALRILOR.TestPro.DatabaseManagement.Enums.PoECablePairing CablePairing { get; set; }
        double Voltage { get; set; }
        double Current { get; set; }
        double Power { get; set; }
    }
}
