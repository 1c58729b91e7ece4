/*
 * Wraps a settable list of OTDR events, and that list is null until assigned.
 */
using GALRILOR.TestPro.DatabaseManagement.Interfaces.OTDR;
using System.Collections.Generic;

namespace Twilight.Module.Database.Models
{
    class OTDREventDataImp : IOTDREventData
    {
        public List<IOTDREvent> IEvents { get; set; }
    }
}
