/*
 * Serializable validator limit behind IValidatorLimit, with a connection speed, one double per
 * named speed and a PoE standard; MVTestResult refers to it.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class ValidatorLimit : Interface.Validator.IValidatorLimit
    {
        public ValidatorLimit()
        {

        }

        public NetworkConnectionSpeed ConnectionSpeed { get; set; }

        /// <summary>
        /// Each named speed has its own value, and the class does not pick one by ConnectionSpeed.
        /// </summary>
        public double TenG { get; set; }
        
        public double FiveG { get; set; }
        
        public double TwoFiveG { get; set; }

        public double OneG { get; set; }

        public double OneHundred { get; set; }

        public PoEStandard PoEStandard { get; set; }
    }
}
