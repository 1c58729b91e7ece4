/*
 * Contract for a VLAN test: a result, an enable flag and a list of VLAN id entries.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Network
{
    public interface IVLanInformation
    {
        ResultType Result { get; set; }
        bool Enable { get; set; }

        List<IVLanId> IVLanIds { get; set; }
    }
}
