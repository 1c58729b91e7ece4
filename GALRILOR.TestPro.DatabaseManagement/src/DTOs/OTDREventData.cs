/*
 * Serializable wrapper behind IOTDREventData around an event list, which is created empty in the
 * constructor so entries can be added without a null check.
 */
using System;
using System.Collections.Generic;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class OTDREventData : Interface.OTDR.IOTDREventData
    {
        public OTDREventData()
        {
            this.IEvents = new List<Interface.OTDR.IOTDREvent>();
        }

        public List<Interface.OTDR.IOTDREvent> IEvents { get; set; }
    }
}
