/*
 * Serializable VLAN entry behind IVLanId holding an id name and a frame name string;
 * VLanInformation lists these.
 */
using System;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class VLanIds : Interface.Network.IVLanId
    {
        public VLanIds()
        {

        }

        public string VLanIdName { get; set; }

        public string FrameName { get; set; }
    }
}
