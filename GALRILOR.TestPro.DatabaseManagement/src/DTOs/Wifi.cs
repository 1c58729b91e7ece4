/*
 * Serializable WiFi record behind IWiFi, with SSID, DBM and channel as strings, an enable flag, a
 * verdict and a list of access points.
 */
using System;
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class Wifi : Interface.Network.IWiFi
    {
        public Wifi()
        {

        }

        public string SsId { get; set; }
        
        public string DBM { get; set; }

        public string Channel { get; set; }

        public bool Enable { get; set; }

        public ResultType Result { get; set; }

        /// <summary>
        /// Not created in the constructor, so it is null until assigned.
        /// </summary>
        public List<Interface.Network.IAccessPoint> IAccessPoints { get; set; }
    }
}
