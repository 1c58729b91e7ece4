/*
 * Serializable OTDR event behind IOTDREvent, with a verdict, int start and end positions, loss,
 * reflectance and an EventType; OTDREventData keeps these in its IEvents list.
 */
using System;
using GALRILOR.TestPro.DatabaseManagement.Enums;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class OTDREvent : Interface.OTDR.IOTDREvent
    {
        public OTDREvent()
        {

        }

        public ResultType ResultType { get; set; }

        public int StartPosition { get; set; }

        public int EndPosition { get; set; }

        public double Loss { get; set; }

        public double Reflectance { get; set; }

        public EventType EventType { get; set; }
    }
}
