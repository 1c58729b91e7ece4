/*
 * Serializable wiremap result implementing both the copper and validator wiremap interfaces, so
 * one object can serve either kind of test.
 */
using System;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class WiremapResult : Interface.Copper.ICuWiremapResult, Interface.Validator.IValidatorWiremapResult
    {
        public WiremapResult()
        {
            // Created empty so WireResult entries can be added at once; NoWires is a separate
            // short that is not kept in step with the list count.
            this.IWireResults = new List<Interface.Copper.ICuWireResult>();
        }

        public ResultType Result { get; set; }

        public List<Interface.Copper.ICuWireResult> IWireResults { get; set; }

        public bool IsACShieldGood { get; set; }

        public double ACShieldLocalFaultDistance { get; set; }

        public double ACShieldRemoteFaultDistance { get; set; }

        public short NoWires { get; set; }
    }
}
