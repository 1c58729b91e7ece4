/*
 * Serializable fiber cable record behind IFxCable, with name and manufacturer strings, a
 * FiberPerformanceGrade and two refractive index values.
 */
using System;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class FiberCable : Interface.Fiber.IFxCable
    {
        public FiberCable()
        {

        }

        public string Name { get; set; }

        public string Manufacturer { get; set; }

        public FiberPerformanceGrade PerformanceGrade { get; set; }

        /// <summary>
        /// The two index values are independent doubles that default to 0.
        /// </summary>
        public double RefractiveIdx1 { get; set; }

        public double RefractiveIdx2 { get; set; }
    }
}
