/*
 * Serializable single fiber loss measurement behind IFxLossResult, keyed by direction, fiber wire
 * and wavelength, with a ResultType verdict and loss and margin doubles that start at 0.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class FiberLossResult : Interface.Fiber.IFxLossResult
    {
        public FiberDirection FiberDirection { get; set; }

        public FiberWire FiberWire { get; set; }

        public Wavelength Wavelength { get; set; }

        public ResultType Result { get; set; }

        public double Loss { get; set; }

        public double Margin { get; set; }
    }
}
