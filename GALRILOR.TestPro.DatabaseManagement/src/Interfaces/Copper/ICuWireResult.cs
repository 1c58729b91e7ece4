/*
 * One wire's local and remote fault distances, plus a list of Connection values in
 * ConnectingWires. ICuWiremapResult holds a list of these.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Copper
{
    public interface ICuWireResult
    {
        double LocalFaultDistance { get; set; }
        double RemoteFaultDistance { get; set; }
        List<Connection> ConnectingWires { get; set; }
    }
}
