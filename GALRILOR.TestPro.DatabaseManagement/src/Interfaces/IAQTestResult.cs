/*
 * Result body that combines length, a PoE flag, cable and connector descriptions, a validator
 * limit and wiremap result, a list of SNR results and a PoE result. ITestResult.IAQTestResult
 * points to it.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Validator;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface IAQTestResult
    {
        double Length { get; set; }
        bool IsPoE { get; set; }

        ICuCable ICopperCable { get; set; }
        ICuConnector ICopperConnector { get; set; }

        IValidatorLimit IValidatorLimit { get; set; }

        IValidatorWiremapResult IWiremapResult { get; set; }

        List<ISNRResult> ISNRResults { get; set; }

        IPoEResult IPoEResult { get; set; }
    }
}
