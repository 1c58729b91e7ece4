/*
 * Serializable VLAN test record behind IVLanInformation, with a verdict, an enable flag and a list
 * of VLanIds entries.
 */
using System;
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class VLanInformation : Interface.Network.IVLanInformation
    {
        public VLanInformation()
        {
            // Created empty so ids can be added straight away.
            this.IVLanIds = new List<Interface.Network.IVLanId>();
        }

        public ResultType Result { get; set; }

        public bool Enable { get; set; }

        public List<Interface.Network.IVLanId> IVLanIds { get; set; }
    }
}
