/*
 * Serializable result behind IMVTestResult combining a length with copper cable, connector,
 * validator limit, wiremap and SNR records. Its constructor sets nothing, so ISNRResults and every
 * reference stay null until assigned.
 */
using System;
using System.Collections.Generic;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class MVTestResult : Interface.IMVTestResult
    {
        public MVTestResult()
        {

        }

        public double Length { get; set; }

        public Interface.Copper.ICuCable ICopperCable { get; set; }
        
        public Interface.Copper.ICuConnector ICopperConnector { get; set; }

        public Interface.Validator.IValidatorLimit IValidatorLimit { get; set; }

        /// <summary>
        /// WiremapResult implements IValidatorWiremapResult, so a copper wiremap object can be
        /// stored here.
        /// </summary>
        public Interface.Validator.IValidatorWiremapResult IWiremapResult { get; set; }

        public List<Interface.Validator.ISNRResult> ISNRResults { get; set; }
    }
}
