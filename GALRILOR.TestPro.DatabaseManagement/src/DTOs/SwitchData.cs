/*
 * Serializable switch test record behind ISwitchData, shaped like InternetSpeedData, with a
 * verdict, an enable flag and a list of DataParameter name/value entries.
 */
using System;
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class SwitchData : Interface.Network.ISwitchData
    {
        public SwitchData()
        {
            // Created empty so entries can be added at once.
            this.Data = new List<Interface.Network.IDataParameter>();
        }

        public ResultType Result { get; set; }

        public bool Enable { get; set; }

        public List<Interface.Network.IDataParameter> Data { get; set; }
    }
}
