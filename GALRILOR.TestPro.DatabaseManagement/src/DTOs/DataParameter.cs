/*
 * Pairs a parameter name with a value name as two strings behind IDataParameter; both stay null
 * until set.
 */
using System;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class DataParameter : Interface.Network.IDataParameter
    {
        public DataParameter()
        {

        }

        public string ParameterName { get; set; }

        public string ValueName { get; set; }
    }
}
