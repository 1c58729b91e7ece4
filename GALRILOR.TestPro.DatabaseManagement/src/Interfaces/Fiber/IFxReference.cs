/*
 * Contract for a fiber reference: jumper method, an integer delay, a timestamp and a list of
 * per-fiber, per-wavelength reference results.
 */
using System;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber
{
    public interface IFxReference
    {
        Enums.FiberJumperMethod JumperMethod { get; set; }
        int Delay { get; set; }
        DateTime Timestamp { get; set; }
        List<IFxReferenceResult> IFiberReferenceResults { get; set; }
    }
}
