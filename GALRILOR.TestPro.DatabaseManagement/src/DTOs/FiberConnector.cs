/*
 * Serializable fiber connector record behind IFxConnector carrying only a name and a manufacturer
 * string, both null until set.
 */
using System;
using Interface = GALRILOR.TestPro.DatabaseManagement.Interfaces;

namespace GALRILOR.TestPro.DatabaseManagement.DTOs
{
    [Serializable]
    public class FiberConnector : Interface.Fiber.IFxConnector
    {
        public FiberConnector()
        {

        }

        public string Name { get; set; }

        public string Manufacturer { get; set; }
    }
}
