/*
 * Serializable fiber reference record behind IFxReference, with a jumper method, delay, timestamp
 * and a list of reference results such as FiberReferenceResult.
 */
using System;
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class FiberReference : Interface.Fiber.IFxReference
    {
        public FiberReference()
        {
            // The list is created here so callers can Add results straight away; the public setter
            // can still replace it with null.
            this.IFiberReferenceResults = new List<Interface.Fiber.IFxReferenceResult>();
        }

        public FiberJumperMethod JumperMethod { get; set; }

        public int Delay { get; set; }

        public System.DateTime Timestamp { get; set; }

        public List<Interface.Fiber.IFxReferenceResult> IFiberReferenceResults { get; set; }
    }
}
