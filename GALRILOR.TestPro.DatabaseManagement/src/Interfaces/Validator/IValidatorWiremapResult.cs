/*
 * Contract for a validator wiremap: an overall result plus per-wire results typed by the copper
 * wire-result interface.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Validator
{
    public interface IValidatorWiremapResult
    {
        ResultType Result { get; set; }
        List<ICuWireResult> IWireResults { get; set; }
    }
}
