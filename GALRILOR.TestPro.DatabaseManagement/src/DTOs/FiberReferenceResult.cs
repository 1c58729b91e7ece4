/*
 * Serializable reference measurement behind IFxReferenceResult, identified by fiber wire and
 * wavelength and holding Power and V0; FiberReference collects these in its list.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class FiberReferenceResult : Interface.Fiber.IFxReferenceResult
    {
        public FiberReferenceResult()
        {

        }

        public FiberWire FiberWire { get; set; }

        public Wavelength Wavelength { get; set; }

        public double Power { get; set; }

        public double V0 { get; set; }
    }
}
