/*
 * Builds a wiremap from raw ints: the int[] constructor creates nine labelled WireData entries,
 * then passes itself and the data to WiremapInterpretor.Interpret. WireDatas names the list type,
 * and WireData holds one wire's label, fault distances and connections.
 */
using System;
using System.Collections.Generic;
using GALRILOR.TestPro.DatabaseManagement.Enums;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class WiremapData
    {
        /// <summary>
        /// This is needed because another constructor exists; it leaves WireDatas null.
        /// </summary>
        public WiremapData()
        {

        }

        public WiremapData(int[] data)
        {
            // The list is set before Interpret runs, so the object passed in already holds nine
            // entries, ordered A+ through D- and then E.
            this.WireDatas = new WireDatas()
            {
               new WireData() { Label = "A+" },
               new WireData() { Label = "A-" },
               new WireData() { Label = "B+" },
               new WireData() { Label = "B-" },
               new WireData() { Label = "C+" },
               new WireData() { Label = "C-" },
               new WireData() { Label = "D+" },
               new WireData() { Label = "D-" },
               new WireData() { Label = "E" }
            };

            // The interpreter's return value is discarded.
            new WiremapInterpretor().Interpret(this, data);
        }

        public WireDatas WireDatas { get; set; }
    }

    /// <summary>
    /// A named subclass of List&lt;WireData&gt; that adds no members.
    /// </summary>
    [Serializable]
    public class WireDatas : List<WireData>
    {

    }

    [Serializable]
    public class WireData
    {
        public WireData()
        {
            // Each WireData starts with an empty connection list.
            this.WireConnections = new List<Connection>();
        }

        public string Label { get; set; }

        public double LocalFaultDistance { get; set; }

        public double RemoteFaultDistance { get; set; }

        public List<Connection> WireConnections { get; set; }
    }
}
