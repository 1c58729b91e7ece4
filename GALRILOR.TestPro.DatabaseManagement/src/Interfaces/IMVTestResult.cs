/*
 * Same shape as IAQTestResult without IsPoE and IPoEResult. It holds length, cable and connector,
 * validator limit and wiremap result, and a list of SNR results.
 */
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Validator;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces
{
    public interface IMVTestResult
    {
        double Length { get; set; }

        ICuCable ICopperCable { get; set; }
        ICuConnector ICopperConnector { get; set; }

        IValidatorLimit IValidatorLimit { get; set; }

        IValidatorWiremapResult IWiremapResult { get; set; }

        List<ISNRResult> ISNRResults { get; set; }
    }
}
