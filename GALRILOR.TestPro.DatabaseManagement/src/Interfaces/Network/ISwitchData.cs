/*
 * Contract for a switch test entry: a result, an enable flag and a list of name/value parameters.
 */
using GALRILOR.TestPro.DatabaseManagement.Enums;
using System.Collections.Generic;

namespace GALRILOR.TestPro.DatabaseManagement.Interfaces.Network
{
    public interface ISwitchData
    {
        ResultType Result { get; set; }
        bool Enable { get; set; }
        List<IDataParameter> Data { get; set; }
    }
}
