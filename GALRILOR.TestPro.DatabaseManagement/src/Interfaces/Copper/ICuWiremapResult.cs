/*
 * Wiremap outcome with its ResultType, a wire count and one ICuWireResult entry per wire. It also
 * records the AC shield state and the shield's fault distances.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper
{
    public interface ICuWiremapResult
    {
        ResultType Result { get; set; }
        short NoWires { get; set; }
        List<ICuWireResult> IWireResults { get; set; }

        // AC Shield
        bool IsACShieldGood { get; set; }
        double ACShieldLocalFaultDistance { get; set; }
        double ACShieldRemoteFaultDistance { get; set; }

    }
}
