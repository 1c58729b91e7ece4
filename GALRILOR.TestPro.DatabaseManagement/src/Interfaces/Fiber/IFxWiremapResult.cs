/*
 * Contract for a fiber wiremap result, reusing the copper wire-result interface for its list of
 * wires.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Fiber
{
    public interface IFxWiremapResult
    {
        List<ICuWireResult> IWireResults { get; set; }
    }
}
