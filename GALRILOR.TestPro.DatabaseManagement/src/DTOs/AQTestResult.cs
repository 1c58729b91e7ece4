/*
 * Holds one AQ test outcome as settable properties: the measured length and a PoE flag, the copper
 * cable and connector, the validator limit, and the wiremap, SNR and PoE results.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Validator;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    public class AQTestResult: IAQTestResult
    {
        public double Length { get; set; }
        public bool IsPoE { get; set; }
        public ICuCable ICopperCable { get; set; }
        public ICuConnector ICopperConnector { get; set; }
        public IValidatorLimit IValidatorLimit { get; set; }
        public IValidatorWiremapResult IWiremapResult { get; set; }
        /// <summary>
        /// The list is not created here, so it stays null until something assigns it.
        /// </summary>
        public List<ISNRResult> ISNRResults { get;set; }
        public IPoEResult IPoEResult { get; set; }
    }
}
