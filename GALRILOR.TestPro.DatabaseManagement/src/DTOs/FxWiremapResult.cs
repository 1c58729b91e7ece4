/*
 * Serializable fiber wiremap behind IFxWiremapResult that reuses copper wire results; IWireResults
 * is not created in the constructor, so it is null until assigned.
 */
using System;
using System.Collections.Generic;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class FxWiremapResult : Interface.Fiber.IFxWiremapResult
    {
        public FxWiremapResult()
        {

        }

        public List<Interface.Copper.ICuWireResult> IWireResults { get; set; }
    }
}
